/*
 * Presents an unmanaged barcode engine pointer as an IBarcodeEngine, the reverse direction of
 * WGBarcodeEngineHelper, by wrapping it in a WGBarcodeEngine and forwarding every interface call
 * to it unchanged. Dispose and the finalizer share one teardown guarded by m_disposedValue, so
 * Destroy runs at most once.
 */
using System;
using System.Linq;

namespace IDRSNET
{
    internal class WGBarcodeEngineImplement : IBarcodeEngine, IDisposable
    {
        private WGBarcodeEngine m_wgInstance;
        /// <summary>
        /// Set once teardown has run; Dispose and the finalizer both check it, so the wrapped
        /// instance is destroyed only once.
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// isFromCreate defaults to false and is handed to WGBarcodeEngine unchanged; this class
        /// adds no ownership logic of its own.
        /// </summary>
        public WGBarcodeEngineImplement(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEngine(ptr, isFromCreate);
        }

        /// <summary>
        /// Reached only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~WGBarcodeEngineImplement()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                // After this, every forwarding method dereferences null and throws
                // NullReferenceException, so the object must not be used after Dispose.
                m_wgInstance = null;

                m_disposedValue = true;
            }

            // To prevent GC from calling the finalizer on an object that has been destroyed
            GC.SuppressFinalize(this);
        }

        public virtual BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier()
        {
            return m_wgInstance.GetBarcodeEngineUniqueIdentifier();
        }

        public virtual CIDRSObjArray<BarcodeCapability> GetSupportedCapabilities()
        {
            return m_wgInstance.GetSupportedCapabilities();
        }

        public virtual CIDRSObjArray<BarcodeType> GetSupportedBarcodeTypes()
        {
            return m_wgInstance.GetSupportedBarcodeTypes();
        }

        /// <summary>
        /// The returned session object is opaque here and is passed back as the handle argument of
        /// the Session and ProcessImage calls.
        /// </summary>
        public virtual object CreateSession()
        {
            return m_wgInstance.CreateSession();
        }

        public virtual void CloseSession(object hBarcodeSession)
        {
            m_wgInstance.CloseSession(hBarcodeSession);
        }

        public virtual IDRS_ERROR SessionEnableBarcodeType(object hBarcodeHandle, BarcodeType evBarcodeType, bool bEnable)
        {
            return m_wgInstance.SessionEnableBarcodeType(hBarcodeHandle, evBarcodeType, bEnable);
        }

        public virtual IDRS_ERROR SessionSetBarcodeProperties(object hBarcodeHandle, BarcodeType evBarcodeType, CBarcodeAdvancedParameters stAdvancedParameters)
        {
            return m_wgInstance.SessionSetBarcodeProperties(hBarcodeHandle, evBarcodeType, stAdvancedParameters);
        }

        public virtual IDRS_ERROR SessionSetParameters(object hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue)
        {
            return m_wgInstance.SessionSetParameters(hBarcodeHandle, evParameter, uiValue);
        }

        public virtual IDRS_ERROR ProcessImage(object hBarcodeEngineHandle, CImage argInputImage, CBarcodeContext argBarcodeContext, CIDRSObjArray<CBarcode> argBarcodeResults)
        {
            return m_wgInstance.ProcessImage(hBarcodeEngineHandle, argInputImage, argBarcodeContext, argBarcodeResults);
        }
    }
}
