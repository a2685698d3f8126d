/*
 * Forwards document separation decisions from a wrapper object to a user callback: the constructor
 * creates the wrapper around a delegate bound to SeparateDocument, GetPointer exposes the
 * wrapper's pointer, and Destroy releases it via Dispose or the finalizer.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    internal class WGDocumentSeparationCallbackHelper : WrapperGlue, IDisposable
    {
        private WGDocumentSeparationCallback m_wgDocumentSeparationCallback;
        private IDocumentSeparationCallback m_objUserDocumentSeparationCallback;
		/// <summary>
		/// Held in a field so the delegate given to Create stays referenced for the helper's
		/// lifetime.
		/// </summary>
		private WGDocumentSeparationCallback.PtrSeparateDocumentFn m_ptrSeparateDocumentFn = null;

        internal WGDocumentSeparationCallbackHelper(IDocumentSeparationCallback argDocumentSeparationCallback)
        {
            m_wgDocumentSeparationCallback = new WGDocumentSeparationCallback();
			m_ptrSeparateDocumentFn = new WGDocumentSeparationCallback.PtrSeparateDocumentFn(SeparateDocument);
            m_wgDocumentSeparationCallback.Create(m_ptrSeparateDocumentFn);
            m_objUserDocumentSeparationCallback = argDocumentSeparationCallback;
        }

        ~WGDocumentSeparationCallbackHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgDocumentSeparationCallback.Destroy();
        }

        public void Dispose()
        {
            Destroy();
            // Destroy has already run here, so suppressing finalization keeps the finalizer from
            // calling it again.
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgDocumentSeparationCallback.GetPointer();
        }

        /// <summary>
        /// Maps the user's bool to an int: 1 only when the callback returns true, and 0 when it
        /// returns false or no callback was supplied.
        /// </summary>
        internal int SeparateDocument(UInt64 uiDocumentSizeWithoutCurrentPage, UInt64 uiDocumentSizeWithCurrentPage, UInt32 uiPageCount)
        {
            if (m_objUserDocumentSeparationCallback != null)
            {
                if (m_objUserDocumentSeparationCallback.SeparateDocument(uiDocumentSizeWithoutCurrentPage, uiDocumentSizeWithCurrentPage, uiPageCount) == true)
                    return 1;
                else
                    return 0;
            }
            else
                return 0;
        }
    }

}
