namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGDocumentSeparationCallback : WrapperGlue, IDisposable
    {
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrSeparateDocumentFn(ulong uiDocumentSizeWithoutCurrentPage, ulong uiDocumentSizeWithCurrentPage, uint uiPageCount);

        /// This is a C-wrapper function <see cref="IWrapperlib.IDocumentSeparationCallback.this_"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IDocumentSeparationCallback_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrSeparateDocumentFn ptrSeparateDocumentFn, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IDocumentSeparationCallback.Dispose"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IDocumentSeparationCallback_Destroy(IntPtr argDocumentSeparationCallback, ref idrs_exception pargException);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IDocumentSeparationCallback.SeparateDocument(ulong,ulong,uint)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IDocumentSeparationCallback_SeparateDocument(IntPtr argIDocumentSeparationCallback, ulong uiDocumentSizeWithoutCurrentPage, ulong uiDocumentSizeWithCurrentPage, uint uiPageCount, ref idrs_exception pargException);

        internal WGDocumentSeparationCallback() : base() {
            SetDllImportResolver();
        }
        internal WGDocumentSeparationCallback(IntPtr ptr, bool isFromCreate = false) : base() {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// This Create function is a wrapper for C.
        ///   There is no original Create function in the IDocumentSeparationCallback API.
        internal void Create(PtrSeparateDocumentFn ptrSeparateDocumentFn)
        {
          idrs_exception lException = new idrs_exception();
          m_isClassPointerFromCreate = false;
          m_classPointer = IDocumentSeparationCallback_Create(ptrSeparateDocumentFn, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          m_isClassPointerFromCreate = true;
        }


        /// This Destroy function is a wrapper for C.
        ///   There is no original Destroy function in the IDocumentSeparationCallback API.
        internal void Destroy()
        {
          if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            return;
          idrs_exception lException = new idrs_exception();
          IDocumentSeparationCallback_Destroy(m_classPointer, ref lException);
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
        ///   See <see cref="IDocumentSeparationCallback.SeparateDocument(ulong, ulong, uint)"/>
        internal bool SeparateDocument(ulong uiDocumentSizeWithoutCurrentPage, ulong uiDocumentSizeWithCurrentPage, uint uiPageCount)
        {
          idrs_exception lException = new idrs_exception();
          int lReturnValue = IDocumentSeparationCallback_SeparateDocument(m_classPointer, uiDocumentSizeWithoutCurrentPage, uiDocumentSizeWithCurrentPage, uiPageCount, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          return lReturnValue != 0;
        }
      
    }

}
