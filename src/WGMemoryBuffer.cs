/*
 * Wraps a native memory buffer handle together with a flag that records whether this wrapper owns
 * it. Create sets the flag after a successful native create, the pointer constructor takes it from
 * its argument, SetPointer clears it, and Destroy frees the handle only when it is set. The
 * instance methods forward to the native buffer through m_classPointer, and each turns a nonzero
 * ErrorCode into a CIDRSException. Two static helpers move managed byte arrays in and out of
 * native buffers: GetWGMemoryStream copies bytes into a new buffer, and GetBytes copies a returned
 * buffer out and releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Wrapper glue of <see cref="CMemoryBuffer"/>: a block of native memory.
    /// </summary>
    internal class WGMemoryBuffer : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Used by GetBytes to tell a native null object apart from a real buffer; a return of 1
        /// means null.
        /// </summary>
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CMemoryBuffer_Create(UInt32 uiInitialMemoryBufferSize, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CMemoryBuffer_Create2(IntPtr pvData, UInt32 uiDataSize, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMemoryBuffer_Destroy(IntPtr argCMemoryBuffer, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_Allocate", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMemoryBuffer_Allocate(IntPtr argCMemoryBuffer, UInt32 uiMemSize, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_Resize", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMemoryBuffer_Resize(IntPtr argCMemoryBuffer, UInt64 uiMemorySize64, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_ReserveCapacity", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CMemoryBuffer_ReserveCapacity(IntPtr argCMemoryBuffer, UInt64 uiMemorySize64, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_GetReservedCapacity", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt64 CMemoryBuffer_GetReservedCapacity(IntPtr argCMemoryBuffer, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_GetData", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CMemoryBuffer_GetData(IntPtr argCMemoryBuffer, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CMemoryBuffer_GetSize", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CMemoryBuffer_GetSize(IntPtr argCMemoryBuffer, ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing handle; with the default false the wrapper never frees it, while true
        /// hands ownership over so that Destroy releases it.
        /// </summary>
        internal WGMemoryBuffer(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// No handle is attached until one of the Create overloads is called.
        /// </summary>
        internal WGMemoryBuffer()
        {
            WrapperGlue.SetDllImportResolver();
        }

        internal IntPtr Create(UInt32 uiInitialMemoryBufferSize)
        {
            idrs_exception exception = new idrs_exception();
            // Ownership is cleared before the native call and set only after the error check, so
            // if creation fails and throws, Destroy will not try to free whatever pointer came
            // back.
            m_isClassPointerFromCreate = false;
            m_classPointer = CMemoryBuffer_Create(uiInitialMemoryBufferSize, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IntPtr Create(IntPtr pvData, UInt32 uiDataSize)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CMemoryBuffer_Create2(pvData, uiDataSize, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void Destroy()
        {
            // Borrowed or already released handles are left alone, which also makes a second
            // Destroy after a successful one do nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception exception = new idrs_exception();
            CMemoryBuffer_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Cleared only after the native destroy succeeds; if it throws, the handle is kept and
            // a later Destroy tries again.
            m_classPointer = IntPtr.Zero;
        }

        internal void Allocate(UInt32 uiMemSize)
        {
            idrs_exception exception = new idrs_exception();
            // Operates on whatever handle is attached, owned or borrowed; the ownership flag
            // matters only to Destroy.
            CMemoryBuffer_Allocate(m_classPointer, uiMemSize, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }

        internal void Resize(UInt64 uiMemorySize64)
        {
            idrs_exception exception = new idrs_exception();
            CMemoryBuffer_Resize(m_classPointer, uiMemorySize64, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }

        internal void ReserveCapacity(UInt64 uiMemorySize64)
        {
            idrs_exception exception = new idrs_exception();
            CMemoryBuffer_ReserveCapacity(m_classPointer, uiMemorySize64, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }

        internal UInt64 GetReservedCapacity()
        {
            idrs_exception exception = new idrs_exception();
            UInt64 result = CMemoryBuffer_GetReservedCapacity(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }

        internal IntPtr GetData()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = CMemoryBuffer_GetData(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }

        internal UInt32 GetSize()
        {
            idrs_exception exception = new idrs_exception();
            UInt32 result = CMemoryBuffer_GetSize(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }

        /// <summary>
        /// Creates a native memory buffer holding a copy of the bytes and returns its handle.
        /// The handle is handed to the engine, which keeps its own copy of the data.
        /// </summary>
        internal static IntPtr GetWGMemoryStream(byte[] argBytes)
        {
            // The wrapper is not destroyed here, so the native buffer outlives this method, and
            // its handle is what the caller receives.
            WGMemoryBuffer wgBuffer = new WGMemoryBuffer();
            // Starts at size 0 so that null or empty input still yields a valid empty buffer
            // rather than IntPtr.Zero.
            IntPtr ptr = wgBuffer.Create(0);
            if (argBytes != null && argBytes.Length > 0)
            {
                // Resizes before copying so the data area can hold the bytes: for a 3-byte array,
                // Resize(3) runs and then 3 bytes are copied to GetData.
                wgBuffer.Resize((UInt64)argBytes.Length);
                Marshal.Copy(argBytes, 0, wgBuffer.GetData(), argBytes.Length);
            }
            return ptr;
        }

        /// <summary>
        /// Copies out the bytes of a native memory buffer returned by a getter, and releases that handle.
        /// </summary>
        /// <returns>The bytes, or null for a null buffer</returns>
        internal static byte[] GetBytes(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            WrapperGlue.SetDllImportResolver();
            // Wrapped as owned so that the finally block frees the handle on every path, including
            // the null-object and error cases.
            WGMemoryBuffer wgBuffer = new WGMemoryBuffer(ptr, true);
            try
            {
                if (IsNullObject(ptr) == 1)
                {
                    // A native null object maps to null, the same result as IntPtr.Zero.
                    return null;
                }
                // A buffer of size 0 gives an empty array, not null, and the copy is skipped.
                byte[] result = new byte[wgBuffer.GetSize()];
                if (result.Length > 0)
                {
                    Marshal.Copy(wgBuffer.GetData(), result, 0, result.Length);
                }
                return result;
            }
            finally
            {
                wgBuffer.Destroy();
            }
        }

        #region Standard overridden Methods and IDisposable Support
        public void Dispose()
        {
            // Frees the native buffer only if this wrapper owns it, then suppresses finalization.
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            // Returns the handle as is; ownership stays unchanged.
            return m_classPointer;
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            // Any handle set from outside is treated as borrowed, so Destroy will not free it.
            m_isClassPointerFromCreate = false;
        }
        #endregion
    }
}
