/*
 * Wraps a native barcode postprocess object in the "idrs" library. Create builds it from one
 * managed Cdecl callback, Postprocess forwards a result array and a BarcodeEngineIdentifier to it,
 * and Destroy or Dispose frees it only if this instance created it. Native errors come back in an
 * idrs_exception struct and are rethrown as CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeEnginePostprocess : WrapperGlue, IDisposable  
    {   

        // Constructors
        internal WGBarcodeEnginePostprocess()
        {
            SetDllImportResolver();
        }
        internal WGBarcodeEnginePostprocess(IntPtr ptr, bool isFromCreate = false)
            {
            // Call a wrapper function, so that the DllImport can be
            // resolved even before a CIDRS is created.
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEnginePostprocess_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrPostprocessFn ptrPostprocessFn, ref idrs_exception pargException);

        /// <summary>
        /// The callback is marshaled to a function pointer but is not stored here, so the caller
        /// must keep the delegate reachable for as long as the native object can call it.
        /// </summary>
        internal void Create(PtrPostprocessFn ptrPostprocessFn)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
         
            // Cleared first so that a failed native create, which throws below, never leaves this
            // instance marked as owner.
            m_isClassPointerFromCreate = false;
            m_classPointer = IBarcodeEnginePostprocess_Create(ptrPostprocessFn, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            m_isClassPointerFromCreate = true;
        
        }

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBarcodeEnginePostprocess_Destroy(IntPtr argBarcodeEnginePostprocess, ref idrs_exception pargException);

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
            
            IBarcodeEnginePostprocess_Destroy(m_classPointer, ref exceptMarsh);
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
        private static extern IDRS_ERROR IBarcodeEnginePostprocess_Postprocess(IntPtr argIBarcodeEnginePostprocess, IntPtr argResults, BarcodeEngineIdentifier uiSourceEngine, ref idrs_exception pargException);
        
        /// <summary>
        /// argResults must not be null, because its pointer is read without a check. A nonzero
        /// exception code throws; otherwise the native IDRS_ERROR is returned as is.
        /// </summary>
        internal IDRS_ERROR Postprocess(CIDRSObjArray<CBarcode> argResults, BarcodeEngineIdentifier uiSourceEngine)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IDRS_ERROR returnVal =  IBarcodeEnginePostprocess_Postprocess(m_classPointer, argResults.GetPointer(), uiSourceEngine, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
      
            return (returnVal);
        }


        /// <summary>
        /// Callback signature handed to Create; the result array arrives as a raw IntPtr together
        /// with a BarcodeEngineIdentifier.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrPostprocessFn(IntPtr argResults, BarcodeEngineIdentifier uiSourceEngine);
    }
}
