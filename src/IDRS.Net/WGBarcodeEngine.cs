/*
 * Wraps a native barcode engine object in the "idrs" library for managed code through Cdecl
 * P/Invoke calls. Create builds the native object from nine managed callbacks, whose delegate
 * types are declared at the end of the class, while the pointer constructor wraps an object that
 * already exists. Each forwarding method passes the stored class pointer together with a fresh
 * idrs_exception struct, and turns a nonzero ErrorCode into a CIDRSException. Session methods take
 * the session handle as an object and pin it only for the length of the native call. The two
 * supported-list results are cached in fields, so repeated calls return one wrapper while the
 * native array pointer stays the same.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeEngine : WrapperGlue, IDisposable  
    {   
        /// <summary>
        /// Cached wrapper for the last array returned by GetSupportedCapabilities; it is null until
        /// that method first runs, and is replaced only when the native side hands back a different
        /// array pointer.
        /// </summary>
        internal CIDRSObjArray<BarcodeCapability> m_objarrGetSupportedCapabilities;
        /// <summary>
        /// Same caching rule as the field above, for the array returned by
        /// GetSupportedBarcodeTypes.
        /// </summary>
        internal CIDRSObjArray<BarcodeType> m_objarrGetSupportedBarcodeTypes;
      
        // Constructors
        internal WGBarcodeEngine()
        {
            SetDllImportResolver();
        }
        /// <summary>
        /// Wraps an existing native pointer. With the default isFromCreate of false, Destroy and
        /// Dispose leave that native object alone, so whoever created it keeps ownership.
        /// </summary>
        internal WGBarcodeEngine(IntPtr ptr, bool isFromCreate = false)
            {
            // Call a wrapper function, so that the DllImport can be
            // resolved even before a CIDRS is created.
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Native constructor that receives the nine callbacks as Cdecl function pointers, in the
        /// same order as the Create parameters, and reports failure through the idrs_exception
        /// struct rather than through the return value.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEngine_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrGetBarcodeEngineUniqueIdentifierFn ptrGetBarcodeEngineUniqueIdentifierFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetSupportedCapabilitiesFn ptrGetSupportedCapabilitiesFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetSupportedBarcodeTypesFn ptrGetSupportedBarcodeTypesFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrCreateSessionFn ptrCreateSessionFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrCloseSessionFn ptrCloseSessionFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSessionEnableBarcodeTypeFn ptrSessionEnableBarcodeTypeFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSessionSetBarcodePropertiesFn ptrSessionSetBarcodePropertiesFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSessionSetParametersFn ptrSessionSetParametersFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrProcessImageFn ptrProcessImageFn, ref idrs_exception pargException);

        /// <summary>
        /// The delegates are only marshaled to function pointers here and are not stored, so the
        /// caller must keep them reachable for as long as the native object may call them.
        /// Otherwise the garbage collector can collect them while native code still holds the
        /// pointers.
        /// </summary>
        internal void Create(PtrGetBarcodeEngineUniqueIdentifierFn ptrGetBarcodeEngineUniqueIdentifierFn, PtrGetSupportedCapabilitiesFn ptrGetSupportedCapabilitiesFn, PtrGetSupportedBarcodeTypesFn ptrGetSupportedBarcodeTypesFn, PtrCreateSessionFn ptrCreateSessionFn, PtrCloseSessionFn ptrCloseSessionFn, PtrSessionEnableBarcodeTypeFn ptrSessionEnableBarcodeTypeFn, PtrSessionSetBarcodePropertiesFn ptrSessionSetBarcodePropertiesFn, PtrSessionSetParametersFn ptrSessionSetParametersFn, PtrProcessImageFn ptrProcessImageFn)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
         
            // Cleared before the native call so that, if creation fails and the exception below is
            // thrown, a later Destroy will not try to free whatever pointer was returned.
            m_isClassPointerFromCreate = false;
            m_classPointer = IBarcodeEngine_Create(ptrGetBarcodeEngineUniqueIdentifierFn, ptrGetSupportedCapabilitiesFn, ptrGetSupportedBarcodeTypesFn, ptrCreateSessionFn, ptrCloseSessionFn, ptrSessionEnableBarcodeTypeFn, ptrSessionSetBarcodePropertiesFn, ptrSessionSetParametersFn, ptrProcessImageFn, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            // Set only after the error check passes, which marks this instance as the owner that
            // Destroy must free.
            m_isClassPointerFromCreate = true;
        
        }

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBarcodeEngine_Destroy(IntPtr argBarcodeEngine, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        /// <summary>
        /// Frees the native object only when it came from a successful Create, or from the pointer
        /// constructor with isFromCreate true, and has not already been freed.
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
            
            IBarcodeEngine_Destroy(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            // Zeroed only after a successful native destroy, so a second Destroy or Dispose
            // returns early. If the native call reports an error, the pointer is kept and the
            // exception propagates.
            m_classPointer = IntPtr.Zero;
    
        }
        
        /// <summary>
        /// Runs Destroy and then tells the garbage collector not to run a finalizer for this
        /// object; if Destroy throws, the SuppressFinalize call is skipped.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
            
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern BarcodeEngineIdentifier IBarcodeEngine_GetBarcodeEngineUniqueIdentifier(IntPtr argIBarcodeEngine, ref idrs_exception pargException);
        
        /// <summary>
        /// Returns the engine identifier struct by value straight from the native call, after the
        /// exception struct has been checked.
        /// </summary>
        internal BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier()
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            BarcodeEngineIdentifier returnVal =  IBarcodeEngine_GetBarcodeEngineUniqueIdentifier(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
      
            return (returnVal);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEngine_GetSupportedCapabilities(IntPtr argIBarcodeEngine, ref idrs_exception pargException);
        
        /// <summary>
        /// Returns the cached wrapper held in m_objarrGetSupportedCapabilities, so callers get the
        /// same object across calls while the native pointer is unchanged, rather than a fresh copy
        /// each time.
        /// </summary>
        internal CIDRSObjArray<BarcodeCapability> GetSupportedCapabilities()
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IntPtr returnArrVal =  IBarcodeEngine_GetSupportedCapabilities(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
      
            // Memory management of arrays is done through the
            // ObjArray. A new CIDRSObjArray is created when none is
            // cached yet or when the returned array pointer differs.
            // If the returned array pointer is the same, the
            // duplicate returned array is destroyed.
            if (m_objarrGetSupportedCapabilities == null)
            {
                // Example: the first call gets array pointer A and wraps it; a second call that
                // gets A again keeps that wrapper; a third call that gets B builds a new wrapper
                // and drops the A wrapper from the cache.
                m_objarrGetSupportedCapabilities = new CIDRSObjArray<BarcodeCapability>(returnArrVal, true);
            }
            else if (m_objarrGetSupportedCapabilities.IsArrayPtrDifferent(returnArrVal))
            {
                CIDRSObjArray<BarcodeCapability> newArr = new CIDRSObjArray<BarcodeCapability>(returnArrVal, true);
                m_objarrGetSupportedCapabilities = newArr;
            }
            else
            {
                // The exceptMarsh struct is reused here. Its ErrorCode is zero at this point,
                // because the check above would have thrown otherwise, so a nonzero value now can
                // only come from this destroy call.
                ArrayInterface_Destroy(returnArrVal, ref exceptMarsh);
                if (exceptMarsh.ErrorCode != 0u)
                {
                    throw new CIDRSException(exceptMarsh);
                }
            }
      
            return (m_objarrGetSupportedCapabilities);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEngine_GetSupportedBarcodeTypes(IntPtr argIBarcodeEngine, ref idrs_exception pargException);
        
        /// <summary>
        /// Same flow as GetSupportedCapabilities, applied to the barcode type list and its own
        /// cache field.
        /// </summary>
        internal CIDRSObjArray<BarcodeType> GetSupportedBarcodeTypes()
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IntPtr returnArrVal =  IBarcodeEngine_GetSupportedBarcodeTypes(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
      
            // Memory management of arrays is done through the
            // ObjArray. A new CIDRSObjArray is created when none is
            // cached yet or when the returned array pointer differs.
            // If the returned array pointer is the same, the
            // duplicate returned array is destroyed.
            if (m_objarrGetSupportedBarcodeTypes == null)
            {
                m_objarrGetSupportedBarcodeTypes = new CIDRSObjArray<BarcodeType>(returnArrVal, true);
            }
            else if (m_objarrGetSupportedBarcodeTypes.IsArrayPtrDifferent(returnArrVal))
            {
                CIDRSObjArray<BarcodeType> newArr = new CIDRSObjArray<BarcodeType>(returnArrVal, true);
                m_objarrGetSupportedBarcodeTypes = newArr;
            }
            else
            {
                ArrayInterface_Destroy(returnArrVal, ref exceptMarsh);
                if (exceptMarsh.ErrorCode != 0u)
                {
                    throw new CIDRSException(exceptMarsh);
                }
            }
      
            return (m_objarrGetSupportedBarcodeTypes);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBarcodeEngine_CreateSession(IntPtr argIBarcodeEngine, ref idrs_exception pargException);
        
        /// <summary>
        /// The native session handle comes back as an IntPtr and is returned boxed in an object;
        /// the other session methods accept that object back as their handle argument.
        /// </summary>
        internal object CreateSession()
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            IntPtr argRValue_tmp =  IBarcodeEngine_CreateSession(m_classPointer, ref exceptMarsh);
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
            
            object userData_ret = argRValue_tmp;
            
            return (userData_ret);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBarcodeEngine_CloseSession(IntPtr argIBarcodeEngine, IntPtr argInValue, ref idrs_exception pargException);
        
        internal void CloseSession(object hBarcodeSession)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            // Pinning keeps the object at a fixed address, so AddrOfPinnedObject can give the
            // native side a pointer to its data for the duration of the call. GCHandle.Alloc with
            // Pinned throws ArgumentException if the object is not blittable.
            GCHandle hBarcodeSession_tmp = GCHandle.Alloc(hBarcodeSession, GCHandleType.Pinned);
            
            IBarcodeEngine_CloseSession(m_classPointer, hBarcodeSession_tmp.AddrOfPinnedObject(), ref exceptMarsh);
            // The pin is released before the error check, so the handle does not stay allocated
            // when the exception below is thrown.
            hBarcodeSession_tmp.Free();
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
                
            
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR IBarcodeEngine_SessionEnableBarcodeType(IntPtr argIBarcodeEngine, IntPtr argInValue1, BarcodeType evBarcodeType, int bEnable, ref idrs_exception pargException);
        
        /// <summary>
        /// Errors come back through two channels: a nonzero exceptMarsh ErrorCode throws, and
        /// otherwise the IDRS_ERROR from the native call is handed back unchanged for the caller to
        /// inspect.
        /// </summary>
        internal IDRS_ERROR SessionEnableBarcodeType(object hBarcodeHandle, BarcodeType evBarcodeType, bool bEnable)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            GCHandle hBarcodeHandle_tmp = GCHandle.Alloc(hBarcodeHandle, GCHandleType.Pinned);
            
            // The native signature takes an int flag, so the bool is passed as 1 for true and 0
            // for false.
            IDRS_ERROR returnVal =  IBarcodeEngine_SessionEnableBarcodeType(m_classPointer, hBarcodeHandle_tmp.AddrOfPinnedObject(), evBarcodeType, bEnable?1:0, ref exceptMarsh);
            hBarcodeHandle_tmp.Free();
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
                
            
            return (returnVal);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR IBarcodeEngine_SessionSetBarcodeProperties(IntPtr argIBarcodeEngine, IntPtr argInValue1, BarcodeType evBarcodeType, ref BarcodeAdvancedParameters stAdvancedParameters, ref idrs_exception pargException);
        
        internal IDRS_ERROR SessionSetBarcodeProperties(object hBarcodeHandle, BarcodeType evBarcodeType, CBarcodeAdvancedParameters stAdvancedParameters)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            GCHandle hBarcodeHandle_tmp = GCHandle.Alloc(hBarcodeHandle, GCHandleType.Pinned);
       
            // The managed parameters object is copied into the marshalable
            // BarcodeAdvancedParameters struct, which is passed by reference so the native side
            // can change its fields.
            BarcodeAdvancedParameters stAdvancedParameters_tmp = new BarcodeAdvancedParameters(stAdvancedParameters);
      
            IDRS_ERROR returnVal =  IBarcodeEngine_SessionSetBarcodeProperties(m_classPointer, hBarcodeHandle_tmp.AddrOfPinnedObject(), evBarcodeType, ref stAdvancedParameters_tmp, ref exceptMarsh);
            hBarcodeHandle_tmp.Free();
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
                
               
       
            // Hands the struct, as the native call left it, to Update on the caller's object. This
            // step runs only when no exception was thrown, so on failure Update is never called.
            stAdvancedParameters.Update(stAdvancedParameters_tmp);
             
            
            return (returnVal);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR IBarcodeEngine_SessionSetParameters(IntPtr argIBarcodeEngine, IntPtr argInValue1, BarcodeSessionParameter evParameter, uint uiValue, ref idrs_exception pargException);
        
        /// <summary>
        /// Forwards one session parameter and its unsigned value to the native engine, with the
        /// same pinning and the same two error channels as SessionEnableBarcodeType.
        /// </summary>
        internal IDRS_ERROR SessionSetParameters(object hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            GCHandle hBarcodeHandle_tmp = GCHandle.Alloc(hBarcodeHandle, GCHandleType.Pinned);
            
            IDRS_ERROR returnVal =  IBarcodeEngine_SessionSetParameters(m_classPointer, hBarcodeHandle_tmp.AddrOfPinnedObject(), evParameter, uiValue, ref exceptMarsh);
            hBarcodeHandle_tmp.Free();
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
                
            
            return (returnVal);
        }
        
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR IBarcodeEngine_ProcessImage(IntPtr argIBarcodeEngine, IntPtr argInValue1, IntPtr argInImage, IntPtr argInBarcodeContext, IntPtr argBarcodeResults, ref idrs_exception pargException);
        
        internal IDRS_ERROR ProcessImage(object hBarcodeEngineHandle, CImage argInputImage, CBarcodeContext argBarcodeContext, CIDRSObjArray<CBarcode> argBarcodeResults)
        {  
            idrs_exception exceptMarsh;
            exceptMarsh = new idrs_exception();
            
            GCHandle hBarcodeEngineHandle_tmp = GCHandle.Alloc(hBarcodeEngineHandle, GCHandleType.Pinned);
            
            // A null image or context is passed as a zero pointer. The results array, however, is
            // dereferenced directly, so argBarcodeResults must not be null; the native side
            // receives only its pointer.
            IDRS_ERROR returnVal =  IBarcodeEngine_ProcessImage(m_classPointer, hBarcodeEngineHandle_tmp.AddrOfPinnedObject(), (argInputImage==null) ? IntPtr.Zero : argInputImage.GetPointer(), (argBarcodeContext==null) ? IntPtr.Zero : argBarcodeContext.GetPointer(), argBarcodeResults.GetPointer(), ref exceptMarsh);
            hBarcodeEngineHandle_tmp.Free();
            if (exceptMarsh.ErrorCode != 0u)
            {
                throw new CIDRSException(exceptMarsh);
            }
                
               
      
            return (returnVal);
        }


        /// <summary>
        /// Callback signatures marshaled to Cdecl function pointers for Create. They mirror the
        /// forwarding methods above, with session handles, images, contexts and result arrays all
        /// passed as raw IntPtr values.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate BarcodeEngineIdentifier PtrGetBarcodeEngineUniqueIdentifierFn();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr PtrGetSupportedCapabilitiesFn();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr PtrGetSupportedBarcodeTypesFn();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr PtrCreateSessionFn();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PtrCloseSessionFn(IntPtr hBarcodeSession);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrSessionEnableBarcodeTypeFn(IntPtr hBarcodeHandle, BarcodeType evBarcodeType, int bEnable);

        /// <summary>
        /// The advanced parameters arrive by reference, matching the way
        /// SessionSetBarcodeProperties passes its struct, so a callback can change them in place.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrSessionSetBarcodePropertiesFn(IntPtr hBarcodeHandle, BarcodeType evBarcodeType, ref BarcodeAdvancedParameters stAdvancedParameters);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrSessionSetParametersFn(IntPtr hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IDRS_ERROR PtrProcessImageFn(IntPtr hBarcodeEngineHandle, IntPtr argInputImage, IntPtr argBarcodeContext, IntPtr argBarcodeResults);
    }
}
