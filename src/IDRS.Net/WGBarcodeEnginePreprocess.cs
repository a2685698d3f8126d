/*
 * Wraps a native barcode preprocess object in the "idrs" library. Create builds it from one
 * managed Cdecl callback, Preprocess forwards an image pointer to it, and Destroy or Dispose frees
 * it only if this instance created it. Native errors come back in an idrs_exception struct and are
 * rethrown as CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeEnginePreprocess : WrapperGlue, IDisposable  
    {   

        // Constructors
        internal WGBarcodeEnginePreprocess()
        {
            SetDllImportResolver();
        }
        internal WGBarcodeEnginePreprocess(IntPtr ptr, bool isFromCreate = false)
            {
            // Call a wrapper function, so that the DllImport can be
            // resolved even before a CIDRS is created.
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEnginePreprocess_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrPreprocessFn ptrPreprocessFn, ref idrs_exception pargException);

        /// <summary>
        /// The callback is marshaled to a function pointer but is not stored here, so the caller
        /// must keep the delegate reachable for as long as the native object can call it.
        /// </summary>
        internal void Create(PtrPreprocessFn ptrPreprocessFn)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
         
            // Cleared first so that a failed native create, which throws below, never leaves this
            // instance marked as owner.
            m_isClassPointerFromCreate = false;
            m_classPointer = IBarcodeEnginePreprocess_Create(ptrPreprocessFn, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            m_isClassPointerFromCreate = true;
        
        }

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBarcodeEnginePreprocess_Destroy(IntPtr argBarcodeEnginePreprocess, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        /// <summary>
        /// Returns without a native call for borrowed pointers, or after an earlier successful
        /// Destroy, because that call zeroes the pointer.
        /// </summary>
        internal void Destroy()
        {  
            // Do not destroy if the pointer was not created by us
            if (!m_isClassPointerFromCreate ||
                m_classPointer == IntPtr.Zero)
            {
                return;
            }
      
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IBarcodeEnginePreprocess_Destroy(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            m_classPointer = IntPtr.Zero;
    
        }
        
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
            
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR IBarcodeEnginePreprocess_Preprocess(IntPtr argIBarcodeEnginePreprocess, IntPtr argImage, ref idrs_exception pargException);
        
        /// <summary>
        /// A null image is passed to the native side as a zero pointer rather than rejected here. A
        /// nonzero exception code throws; otherwise the native IDRS_ERROR is returned unchanged.
        /// </summary>
        internal IDRS_ERROR Preprocess(CImage argImage)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IDRS_ERROR returnVal =  IBarcodeEnginePreprocess_Preprocess(m_classPointer, (argImage==null) ? IntPtr.Zero : argImage.GetPointer(), ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
      
            return (returnVal);
        }


        /// <summary>
        /// Callback signature handed to Create; the image reaches the callback only as a raw
        /// IntPtr.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrPreprocessFn(IntPtr argImage);
    }
}
