/*
 * Adapts a native separation-callback pointer to the IDocumentSeparationCallback interface. It
 * wraps the pointer in a WGDocumentSeparationCallback and forwards SeparateDocument to it, and
 * Dispose and the finalizer share one guarded teardown.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    internal class WGDocumentSeparationCallbackImplement : IDocumentSeparationCallback , IDisposable
	{
        private WGDocumentSeparationCallback m_wgInstance;
        /// <summary>
        /// Set once teardown has run, so Destroy is called on the wrapped instance at most once,
        /// whichever of Dispose or the finalizer comes first.
        /// </summary>
        private bool m_disposedValue = false;

        public WGDocumentSeparationCallbackImplement(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGDocumentSeparationCallback(ptr, isFromCreate);
        }

        ~WGDocumentSeparationCallbackImplement()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }


		/// <summary>
		/// Virtual so a subclass can replace the forwarding; the three values reach the wrapped
		/// instance unchanged and its answer is returned as is.
		/// </summary>
		public virtual bool SeparateDocument(UInt64 uiDocumentSizeWithoutCurrentPage, UInt64	uiDocumentSizeWithCurrentPage, UInt32 uiPageCount)
		{
			return m_wgInstance.SeparateDocument(uiDocumentSizeWithoutCurrentPage, uiDocumentSizeWithCurrentPage, uiPageCount);
		}
    }

}
