/*
 * Holds the image formats and compression quality used for PDF output in a native options object
 * reached through a WGPdfCompressionOptions helper. Unlike the page element wrappers it has no
 * base class, so the public constructor only has the helper create and remember the handle. Each
 * property converts nothing itself and keeps this object alive with GC.KeepAlive until the native
 * call returns. Dispose or the finalizer releases the helper once.
 */
using System;

namespace IDRSNET
{
    public class CPdfCompressionOptions : IDisposable
    {
        private WGPdfCompressionOptions m_wgInstance;
        private bool m_disposedValue;

        internal CPdfCompressionOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPdfCompressionOptions(ptr, isFromCreate);
        }

        public CPdfCompressionOptions()
        {
            try
            {
                m_wgInstance = new WGPdfCompressionOptions();
                // The returned handle is not needed here, because the helper keeps it in its own
                // field.
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPdfCompressionOptions()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reads the handle from the helper; there is no second copy to keep in step.
        /// </summary>
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Format used for bitonal images; the helper casts it to the native enum by value.
        /// </summary>
        public ImageFormat BitonalFormat
        {
            get
            {
                try { return m_wgInstance.GetBitonalFormat(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetBitonalFormat(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public ImageFormat ColorFormat
        {
            get
            {
                try { return m_wgInstance.GetColorFormat(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetColorFormat(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public CompressionQuality CompressionQuality
        {
            get
            {
                try { return m_wgInstance.GetCompressionQuality(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetCompressionQuality(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
