/*
 * Presents an unmanaged preprocess object as an IBarcodeEnginePreprocess, forwarding Preprocess to
 * a WGBarcodeEnginePreprocess that wraps the given pointer.
 */
using System;
using System.Linq;

namespace IDRSNET
{
    internal class WGBarcodeEnginePreprocessImplement : IBarcodeEnginePreprocess, IDisposable
    {
        private WGBarcodeEnginePreprocess m_wgInstance;
        private bool m_disposedValue = false;

        public WGBarcodeEnginePreprocessImplement(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEnginePreprocess(ptr, isFromCreate);
        }

        ~WGBarcodeEnginePreprocessImplement()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Repeat calls skip Destroy through the m_disposedValue check, yet finalization is
        /// suppressed each time. After the first call m_wgInstance is null, so Preprocess would
        /// then throw NullReferenceException.
        /// </summary>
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

        public virtual IDRS_ERROR Preprocess(CImage argImage)
        {
            return m_wgInstance.Preprocess(argImage);
        }
    }
}
