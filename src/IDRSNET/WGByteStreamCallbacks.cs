namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGByteStream : WrapperGlue, IDisposable
    {
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrIsOpenFn();
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrIsReadOpenFn();
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrIsWriteOpenFn();
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint PtrReadFn(IntPtr pvMem, uint uiToRead);
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ulong PtrSeekFn(long iOffset, SeekPosition evPos);
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint PtrWriteFn(IntPtr pvMem, uint uiToWrite);

        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.CByteStream(System.Func{System.IntPtr, uint, uint},System.Func{System.IntPtr, uint, uint},System.Func{long, Wrapperlib.SeekPosition, ulong},System.Func{bool},System.Func{bool},System.Func{bool})"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IByteStream_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrReadFn ptrReadFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrWriteFn ptrWriteFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSeekFn ptrSeekFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrIsOpenFn ptrIsOpenFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrIsWriteOpenFn ptrIsWriteOpenFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrIsReadOpenFn ptrIsReadOpenFn, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.Dispose"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IByteStream_Destroy(IntPtr argByteStream, ref idrs_exception pargException);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.Read(System.IntPtr,uint)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IByteStream_Read(IntPtr argIByteStream, IntPtr pvMem, uint uiToRead, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.Write(System.IntPtr,uint)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IByteStream_Write(IntPtr argIByteStream, IntPtr pvMem, uint uiToWrite, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.Seek(long,Wrapperlib.SeekPosition)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong IByteStream_Seek(IntPtr argIByteStream, long iOffset, SeekPosition evPos, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.IsOpen()"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IByteStream_IsOpen(IntPtr argIByteStream, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.IsWriteOpen()"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IByteStream_IsWriteOpen(IntPtr argIByteStream, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IByteStream.IsReadOpen()"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IByteStream_IsReadOpen(IntPtr argIByteStream, ref idrs_exception pargException);

        internal WGByteStream() : base() {
            SetDllImportResolver();
        }
        internal WGByteStream(IntPtr ptr, bool isFromCreate = false) : base() {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// This Create function is a wrapper for C.
        ///   There is no original Create function in the IByteStream API.
        internal void Create(PtrReadFn ptrReadFn, PtrWriteFn ptrWriteFn, PtrSeekFn ptrSeekFn, PtrIsOpenFn ptrIsOpenFn, PtrIsWriteOpenFn ptrIsWriteOpenFn, PtrIsReadOpenFn ptrIsReadOpenFn)
        {
          idrs_exception lException = new idrs_exception();
          m_isClassPointerFromCreate = false;
          m_classPointer = IByteStream_Create(ptrReadFn, ptrWriteFn, ptrSeekFn, ptrIsOpenFn, ptrIsWriteOpenFn, ptrIsReadOpenFn, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          m_isClassPointerFromCreate = true;
        }


        /// This Destroy function is a wrapper for C.
        ///   There is no original Destroy function in the IByteStream API.
        internal void Destroy()
        {
          if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            return;
          idrs_exception lException = new idrs_exception();
          IByteStream_Destroy(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
          Destroy();
          GC.SuppressFinalize(this);
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.Read(IntPtr, uint)"/>
        internal uint Read(IntPtr pvMem, uint uiToRead)
        {
          idrs_exception lException = new idrs_exception();
          uint lReturnValue = IByteStream_Read(m_classPointer, pvMem, uiToRead, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue;
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.Write(IntPtr, uint)"/>
        internal uint Write(IntPtr pvMem, uint uiToWrite)
        {
          idrs_exception lException = new idrs_exception();
          uint lReturnValue = IByteStream_Write(m_classPointer, pvMem, uiToWrite, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue;
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.Seek(long, SeekPosition)"/>
        internal ulong Seek(long iOffset, SeekPosition evPos)
        {
          idrs_exception lException = new idrs_exception();
          ulong lReturnValue = IByteStream_Seek(m_classPointer, iOffset, evPos, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue;
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.IsOpen()"/>
        internal bool IsOpen()
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IByteStream_IsOpen(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.IsWriteOpen()"/>
        internal bool IsWriteOpen()
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IByteStream_IsWriteOpen(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IByteStream.IsReadOpen()"/>
        internal bool IsReadOpen()
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IByteStream_IsReadOpen(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }


    }

}
