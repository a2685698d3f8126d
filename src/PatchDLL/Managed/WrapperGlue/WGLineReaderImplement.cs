/*
 * Presents a native line reader as a managed ILineReader by wrapping its pointer in a WGLineReader
 * and forwarding each GetLine call to it. Dispose and the finalizer share one guarded release
 * path, so the wrapped reader is destroyed at most once.
 */
using System;

namespace IDRSNET {

    internal class WGLineReaderImplement : ILineReader, IDisposable {
        private WGLineReader m_wgInstance;
        private bool m_disposedValue = false;

        public WGLineReaderImplement(IntPtr ptr, bool isFromCreate = false) {
            m_wgInstance = new WGLineReader(ptr, isFromCreate);
        }

        ~WGLineReaderImplement() {
            if (!m_disposedValue) {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        #region IDisposable Support
        public void Dispose() {
            if (!m_disposedValue) {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support

        #region ILineReader Support
        /// <summary>
        /// Must not be called after Dispose, because m_wgInstance is then null.
        /// </summary>
        public virtual void GetLine(IntPtr pvLine, UInt32 ui32Line, UInt32 ui32Bytes) {
            m_wgInstance.GetLine(pvLine, ui32Line, ui32Bytes);
        }

        #endregion ILineReader Support
    }
}
