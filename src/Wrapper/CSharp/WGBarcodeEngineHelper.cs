using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Internal Class - Barcode Engine Helper
    /// </summary>
    internal class WGBarcodeEngineHelper : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Internal instance of this class.
        /// </summary>
        private WGBarcodeEngine m_wgBarcodeEngine;

        /// <summary>
        /// User implentation of Barcode Engine.
        /// </summary>
        private IBarcodeEngine m_objUserBarcodeEngine;

        /// <summary>
        /// Helper variable to keep GC Handle of the session.
        /// </summary>
        private GCHandle m_SessionHandle;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrGetBarcodeEngineUniqueIdentifierFn m_ptrGetBarcodeEngineUniqueIdentifierFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrGetSupportedCapabilitiesFn m_ptrGetSupportedCapabilitiesFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrGetSupportedBarcodeTypesFn m_ptrGetSupportedBarcodeTypesFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrCreateSessionFn m_ptrCreateSessionFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrCloseSessionFn m_ptrCloseSessionFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrSessionEnableBarcodeTypeFn m_ptrSessionEnableBarcodeTypeFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrSessionSetBarcodePropertiesFn m_ptrSessionSetBarcodePropertiesFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrSessionSetParametersFn m_ptrSessionSetParametersFn = null;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEngine.PtrProcessImageFn m_ptrProcessImageFn = null;

        /// <summary>
        /// Creates a wrapper object of user type IBarcodeEngine.
        /// </summary>
        /// <param name="argBarcodeEngine"></param>
        internal WGBarcodeEngineHelper(IBarcodeEngine argBarcodeEngine)
        {
            m_wgBarcodeEngine = new WGBarcodeEngine();

            m_ptrGetBarcodeEngineUniqueIdentifierFn = new WGBarcodeEngine.PtrGetBarcodeEngineUniqueIdentifierFn(GetBarcodeEngineUniqueIdentifier);
            m_ptrGetSupportedCapabilitiesFn = new WGBarcodeEngine.PtrGetSupportedCapabilitiesFn(GetSupportedCapabilities);
            m_ptrGetSupportedBarcodeTypesFn = new WGBarcodeEngine.PtrGetSupportedBarcodeTypesFn(GetSupportedBarcodeTypes);
            m_ptrCreateSessionFn = new WGBarcodeEngine.PtrCreateSessionFn(CreateSession);
            m_ptrCloseSessionFn = new WGBarcodeEngine.PtrCloseSessionFn(CloseSession);
            m_ptrSessionEnableBarcodeTypeFn = new WGBarcodeEngine.PtrSessionEnableBarcodeTypeFn(SessionEnableBarcodeType);
            m_ptrSessionSetBarcodePropertiesFn = new WGBarcodeEngine.PtrSessionSetBarcodePropertiesFn(SessionSetBarcodeProperties);
            m_ptrSessionSetParametersFn = new WGBarcodeEngine.PtrSessionSetParametersFn(SessionSetParameters);
            m_ptrProcessImageFn = new WGBarcodeEngine.PtrProcessImageFn(ProcessImage);

            m_wgBarcodeEngine.Create(m_ptrGetBarcodeEngineUniqueIdentifierFn,
            m_ptrGetSupportedCapabilitiesFn,
            m_ptrGetSupportedBarcodeTypesFn,
            m_ptrCreateSessionFn,
            m_ptrCloseSessionFn,
            m_ptrSessionEnableBarcodeTypeFn,
            m_ptrSessionSetBarcodePropertiesFn,
            m_ptrSessionSetParametersFn,
            m_ptrProcessImageFn);

            m_objUserBarcodeEngine = argBarcodeEngine;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WGBarcodeEngineHelper()
        {
            Destroy();
        }

        /// <summary>
        /// Destroys the internal object created by the Creator itself.
        /// </summary>
        internal void Destroy()
        {
            m_wgBarcodeEngine.Destroy();
        }

        /// <summary>
        /// Deterministic disposal of managed/unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the unmanaged pointer of the object.
        /// </summary>
        /// <returns></returns>
        internal IntPtr GetPointer()
        {
            return m_wgBarcodeEngine.GetPointer();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier()
        {
            return m_objUserBarcodeEngine.GetBarcodeEngineUniqueIdentifier();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IntPtr GetSupportedCapabilities()
        {
            return m_objUserBarcodeEngine.GetSupportedCapabilities().GetPointer();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IntPtr GetSupportedBarcodeTypes()
        {
            return m_objUserBarcodeEngine.GetSupportedBarcodeTypes().GetPointer();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IntPtr CreateSession()
        {
            //////// Cleanup of old allocated session ////////
            if (m_SessionHandle.IsAllocated == true)
            {
                m_objUserBarcodeEngine.CloseSession(m_SessionHandle.Target);
                m_SessionHandle.Free();
            }

            //////// Create the session instance with the GC Handle ////////
            object object_Object = m_objUserBarcodeEngine.CreateSession();
            m_SessionHandle = GCHandle.Alloc(object_Object);

            return GCHandle.ToIntPtr(m_SessionHandle);
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal void CloseSession(IntPtr hBarcodeSession)
        {
            if (m_objUserBarcodeEngine != null)
            {
                GCHandle gcHandle = GCHandle.FromIntPtr(hBarcodeSession);

                if (m_SessionHandle.Equals(gcHandle) == false)
                {
                    throw new CIDRSException();
                }

                m_objUserBarcodeEngine.CloseSession(gcHandle.Target);
                m_SessionHandle.Free();
            }
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR SessionEnableBarcodeType(IntPtr hBarcodeHandle, BarcodeType evBarcodeType, int bEnable)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(hBarcodeHandle);

            if (m_SessionHandle.Equals(gcHandle) == false)
            {
                throw new CIDRSException();
            }

            return m_objUserBarcodeEngine.SessionEnableBarcodeType(gcHandle.Target, evBarcodeType, (bEnable == 0 ? false : true));
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR SessionSetBarcodeProperties(IntPtr hBarcodeHandle, BarcodeType evBarcodeType, ref BarcodeAdvancedParameters stAdvancedParameters)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(hBarcodeHandle);

            if (m_SessionHandle.Equals(gcHandle) == false)
            {
                throw new CIDRSException();
            }

            return m_objUserBarcodeEngine.SessionSetBarcodeProperties(gcHandle.Target, evBarcodeType, new CBarcodeAdvancedParameters(stAdvancedParameters));
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR SessionSetParameters(IntPtr hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(hBarcodeHandle);

            if (m_SessionHandle.Equals(gcHandle) == false)
            {
                throw new CIDRSException();
            }

            return m_objUserBarcodeEngine.SessionSetParameters(gcHandle.Target, evParameter, uiValue);
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR ProcessImage(IntPtr hBarcodeEngineHandle, IntPtr argInputImage, IntPtr argBarcodeContext, IntPtr argBarcodeResults)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(hBarcodeEngineHandle);

            if (m_SessionHandle.Equals(gcHandle) == false)
            {
                throw new CIDRSException();
            }

            return m_objUserBarcodeEngine.ProcessImage(gcHandle.Target, new CImage(argInputImage, false), new CBarcodeContext(argBarcodeContext, false), new CIDRSObjArray<CBarcode>(argBarcodeResults));
        }
    }
}
