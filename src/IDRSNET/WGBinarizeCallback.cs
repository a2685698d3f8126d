namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGBinarizeCallback : WrapperGlue, IDisposable
    {
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrRemovePixelFn(byte ucRed, byte ucGreen, byte ucBlue);

        /// This is a C-wrapper function <see cref="IWrapperlib.IBinarizeCallback.this_"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBinarizeCallback_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrRemovePixelFn ptrRemovePixelFn, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBinarizeCallback.Dispose"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBinarizeCallback_Destroy(IntPtr argBinarizeCallback, ref idrs_exception pargException);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBinarizeCallback.RemovePixel(byte,byte,byte)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IBinarizeCallback_RemovePixel(IntPtr argIBinarizeCallback, byte ucRed, byte ucGreen, byte ucBlue, ref idrs_exception pargException);

        internal WGBinarizeCallback() : base() {
            SetDllImportResolver();
        }
        internal WGBinarizeCallback(IntPtr ptr, bool isFromCreate = false) : base() {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// This Create function is a wrapper for C.
        ///   There is no original Create function in the IBinarizeCallback API.
        internal void Create(PtrRemovePixelFn ptrRemovePixelFn)
        {
          idrs_exception lException = new idrs_exception();
          m_isClassPointerFromCreate = false;
          m_classPointer = IBinarizeCallback_Create(ptrRemovePixelFn, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          m_isClassPointerFromCreate = true;
        }


        /// This Destroy function is a wrapper for C.
        ///   There is no original Destroy function in the IBinarizeCallback API.
        internal void Destroy()
        {
          if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            return;
          idrs_exception lException = new idrs_exception();
          IBinarizeCallback_Destroy(m_classPointer, ref lException);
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
        ///   See <see cref="IBinarizeCallback.RemovePixel(byte, byte, byte)"/>
        internal bool RemovePixel(byte ucRed, byte ucGreen, byte ucBlue)
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IBinarizeCallback_RemovePixel(m_classPointer, ucRed, ucGreen, ucBlue, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }
      
    }

}
