/*
 * Bridges a managed ILineReader to native code. The constructor builds a native WGLineReader
 * around a callback delegate, native code calls GetLine through it, and GetLine forwards each
 * request to the user's reader. Dispose or the finalizer then releases the native reader.
 */
using System;
using System.IO;

namespace IDRSNET {
    internal class WGLineReaderHelper : IDisposable {

        private WGLineReader m_wgLineReader;
        private ILineReader m_objUserLineReader;
        private WGLineReader.PtrGetLineFn m_ptrGetLineFn = null;

        internal WGLineReaderHelper(ILineReader argLineReader) {
            m_wgLineReader = new WGLineReader();
            // The delegate is kept in a field so it stays reachable for as long as native code may
            // call it.
            m_ptrGetLineFn = new WGLineReader.PtrGetLineFn(this.GetLine);
            m_wgLineReader.Create(m_ptrGetLineFn);
            m_objUserLineReader = argLineReader;
        }

        internal void Destroy() {
            m_wgLineReader.Destroy();
        }

        internal IntPtr GetPointer() {
            return m_wgLineReader.GetPointer();
        }

        /// <summary>
        /// Does nothing when no user reader was supplied, so the requested line is left as native
        /// code gave it.
        /// </summary>
        internal void GetLine(IntPtr pvLine, uint ui32Line, uint ui32Bytes) {
            if (m_objUserLineReader != null) {
                m_objUserLineReader.GetLine(pvLine, ui32Line, ui32Bytes);
            }
        }

        public void Dispose() {
            this.Destroy();
            GC.SuppressFinalize(this);
        }

        ~WGLineReaderHelper() {
            this.Destroy();
        }
    }
}
