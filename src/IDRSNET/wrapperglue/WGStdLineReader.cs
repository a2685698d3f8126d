/*
 * Wraps a native line reader that is created over a caller-supplied pixel buffer with a line count
 * and a byte width. GetLine hands the native reader a destination pointer, a line index and a byte
 * count. Every call reports native errors through idrs_exception and rethrows them as
 * CIDRSException. As in the other wrappers, only a pointer from Create, or one passed with
 * isFromCreate true, is freed by Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGStdLineReader : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CStdLineReader_Create(IntPtr pvPixels, UInt32 ui32LineCount, UInt32 ui32ByteWidth, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CStdLineReader_Destroy(IntPtr argCStdLineReader, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CStdLineReader_GetLine(IntPtr argCStdLineReader, IntPtr pvLine, UInt32 ui32Line, UInt32 ui32Bytes, ref idrs_exception pargException);
        /// <summary>
        /// isFromCreate true transfers responsibility for destroying the native reader to this
        /// wrapper.
        /// </summary>
        internal WGStdLineReader(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(IntPtr pvPixels, uint ui32LineCount, uint ui32ByteWidth)
            {
            idrs_exception argException = new idrs_exception();
            // Ownership is cleared first, so a failed creation leaves nothing for Destroy to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CStdLineReader_Create(pvPixels, ui32LineCount, ui32ByteWidth, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is marked owned only once the native call has reported success.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        /// <summary>
        /// pvLine must point to a buffer the native side can write ui32Bytes bytes into.
        /// </summary>
        internal void GetLine(IntPtr pvLine, uint ui32Line, uint ui32Bytes)
        {
            idrs_exception argException = new idrs_exception();
            CStdLineReader_GetLine(m_classPointer, pvLine, ui32Line, ui32Bytes, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        internal WGStdLineReader()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Borrowed or already-destroyed pointers are skipped, so repeated calls are harmless.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception argException = new idrs_exception();
            CStdLineReader_Destroy(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is cleared only after success, so a failed destroy can be retried.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// Clears ownership so the adopted pointer is not destroyed by this wrapper.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
} // namespace IDRSNET
