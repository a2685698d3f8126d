/*
 * Presents an unmanaged postprocess object as an IBarcodeEnginePostprocess, forwarding Postprocess
 * to a WGBarcodeEnginePostprocess built from the given pointer and isFromCreate flag.
 */
using System;
using System.Linq;

namespace IDRSNET
{
    internal class WGBarcodeEnginePostprocessImplement : IBarcodeEnginePostprocess, IDisposable
    {
        private WGBarcodeEnginePostprocess m_wgInstance;
        private bool m_disposedValue = false;

        public WGBarcodeEnginePostprocessImplement(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEnginePostprocess(ptr, isFromCreate);
        }

        /// <summary>
        /// Same once-only teardown as Dispose; m_disposedValue keeps Destroy from running twice,
        /// and afterwards m_wgInstance is null, so Postprocess would throw NullReferenceException.
        /// </summary>
        ~WGBarcodeEnginePostprocessImplement()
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
                m_wgInstance = null;

                m_disposedValue = true;
            }

            // To prevent GC from calling the finalizer on an object that has been destroyed
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the forwarding; the results array and engine
        /// identifier pass through untouched.
        /// </summary>
        public virtual IDRS_ERROR Postprocess(CIDRSObjArray<CBarcode> argResults, BarcodeEngineIdentifier uiSourceEngine)
        {
            return m_wgInstance.Postprocess(argResults, uiSourceEngine);
        }
    }
}
