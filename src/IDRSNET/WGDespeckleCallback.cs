namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGDespeckleCallback : WrapperGlue, IDisposable
    {
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrRemoveBlobTestFn(uint uiBlobHeight, uint uiBlobWidth, uint uiBlobPixelsCount);

        /// This is a C-wrapper function <see cref="IWrapperlib.IDespeckleCallback.this_"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IDespeckleCallback_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrRemoveBlobTestFn ptrRemoveBlobTestFn, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IDespeckleCallback.Dispose"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IDespeckleCallback_Destroy(IntPtr argDespeckleCallback, ref idrs_exception pargException);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IDespeckleCallback.RemoveBlobTest(uint,uint,uint)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IDespeckleCallback_RemoveBlobTest(IntPtr argIDespeckleCallback, uint uiBlobHeight, uint uiBlobWidth, uint uiBlobPixelsCount, ref idrs_exception pargException);

        internal WGDespeckleCallback() : base() {
            SetDllImportResolver();
        }
        internal WGDespeckleCallback(IntPtr ptr, bool isFromCreate = false) : base() {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// This Create function is a wrapper for C.
        ///   There is no original Create function in the IDespeckleCallback API.
        internal void Create(PtrRemoveBlobTestFn ptrRemoveBlobTestFn)
        {
          idrs_exception lException = new idrs_exception();
          m_isClassPointerFromCreate = false;
          m_classPointer = IDespeckleCallback_Create(ptrRemoveBlobTestFn, ref lException);
          if(lException.ErrorCode != 0)
          

          {
            throw new CIDRSException(lException);
          }
          m_isClassPointerFromCreate = true;
        }


        /// This Destroy function is a wrapper for C.
        ///   There is no original Destroy function in the IDespeckleCallback API.
        internal void Destroy()
        {
          if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            return;
          idrs_exception lException = new idrs_exception();
          IDespeckleCallback_Destroy(m_classPointer, ref lException);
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
        ///   See <see cref="IDespeckleCallback.RemoveBlobTest(uint, uint, uint)"/>
        internal bool RemoveBlobTest(uint uiBlobHeight, uint uiBlobWidth, uint uiBlobPixelsCount)
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IDespeckleCallback_RemoveBlobTest(m_classPointer, uiBlobHeight, uiBlobWidth, uiBlobPixelsCount, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }
      
    }

}
