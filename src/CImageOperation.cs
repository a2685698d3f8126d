/*
 * Wraps a native image operation handle in a disposable object. Both constructors build the inner
 * wrapper, and handle access goes through it. Dispose or the finalizer releases the wrapper once,
 * guarded by a flag.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the image operations.
    /// </summary>
    public class CImageOperation : IDisposable
    {
        #region Private members

        private WGImageOperation m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CImageOperation(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImageOperation(ptr, isFromCreate);
        }

        internal CImageOperation()
        {
            m_wgInstance = new WGImageOperation();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CImageOperation()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                // Clearing the reference after release means any later GetPointer or SetPointer
                // throws NullReferenceException instead of reaching a released wrapper.
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Called on every path, including a repeated Dispose, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
    }
}
