/*
 * Wraps a native line-reader callback object for the "idrs" library. Create gives a managed
 * PtrGetLineFn delegate to the native side and stores the returned handle, GetLine makes a request
 * through that handle, and Destroy or Dispose frees it. Only handles made by Create are destroyed,
 * while handles given to the pointer constructor stay with their owner. A nonzero idrs_exception
 * ErrorCode from any native call becomes a CIDRSException.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    ///  Class for wrapping the ILineReader class.
    internal class WGLineReader : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr ILineReader_Create ([MarshalAs(UnmanagedType.FunctionPtr)] PtrGetLineFn ptrGetLineFn,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ILineReader_Destroy (IntPtr argLineReader,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy (IntPtr pargArray, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ILineReader_GetLine (IntPtr argILineReader,IntPtr pvLine,UInt32 ui32Line,UInt32 ui32Bytes,ref idrs_exception pargException);


        /// <summary>
        /// Callback signature the native side uses, taking a raw pointer, a line number and a byte
        /// count.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PtrGetLineFn (IntPtr pvLine,UInt32 ui32Line,UInt32 ui32Bytes);

        internal WGLineReader()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// isFromCreate defaults to false, so a wrapped pointer is treated as borrowed.
        /// </summary>
        internal WGLineReader(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
		internal void Create (PtrGetLineFn ptrGetLineFn)
		{
			idrs_exception objException = new idrs_exception();

            // Cleared before the native call, so a failed create that throws leaves nothing marked
            // as owned.
            m_isClassPointerFromCreate = false;

			m_classPointer = ILineReader_Create(ptrGetLineFn, ref objException);
             if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
            
			 m_isClassPointerFromCreate = true;
		}

        internal void Destroy()
        {
            // Borrowed and already freed handles are skipped, so repeated Dispose calls reach the
            // native destroy only once.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception objException = new idrs_exception();
                ILineReader_Destroy(m_classPointer, ref objException);
                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }

                // Zeroed only after the native destroy succeeds; a throw above keeps the handle.
                m_classPointer = IntPtr.Zero;
            }
        }

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// pvLine, ui32Line and ui32Bytes are passed through unchecked, so sizing the memory behind
        /// pvLine is up to the caller.
        /// </summary>
        internal void GetLine(IntPtr pvLine,UInt32 ui32Line,UInt32 ui32Bytes)
        {
            idrs_exception objException = new idrs_exception();

            ILineReader_GetLine(m_classPointer, pvLine, ui32Line, ui32Bytes, ref objException);
            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
        }
    }
}
