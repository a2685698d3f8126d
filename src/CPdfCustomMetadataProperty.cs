/*
 * Represents one name/value pair of PDF custom metadata as a native property object held by a
 * WGPdfCustomMetadataProperty helper. It has no base class, so the helper alone stores the handle.
 * The public constructor has the helper create the native property and fill in both strings; the
 * internal parameterless constructor leaves the helper without a handle. Reads and writes of
 * either string go through the helper, which turns native errors into thrown exceptions.
 */
using System;

namespace IDRSNET
{
    public class CPdfCustomMetadataProperty : IDisposable
    {
        private WGPdfCustomMetadataProperty m_wgInstance;
        private bool m_disposedValue;

        internal CPdfCustomMetadataProperty(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPdfCustomMetadataProperty(ptr, isFromCreate);
        }

        public CPdfCustomMetadataProperty(String strPropertyName, String strPropertyValue)
        {
            try
            {
                m_wgInstance = new WGPdfCustomMetadataProperty();
                // This Create returns no handle; the helper keeps it in its own field.
                m_wgInstance.Create(strPropertyName, strPropertyValue);
            }
            finally
            {
                GC.KeepAlive(strPropertyName);
                GC.KeepAlive(strPropertyValue);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The helper's pointer stays IntPtr.Zero until SetPointer is called.
        /// </summary>
        internal CPdfCustomMetadataProperty()
        {
            m_wgInstance = new WGPdfCustomMetadataProperty();
        }

        ~CPdfCustomMetadataProperty()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Runs the release once and suppresses the finalizer, even on repeated calls.
        /// </summary>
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

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Strings cross as ANSI in both directions.
        /// </summary>
        public String PropertyName
        {
            get
            {
                try { return m_wgInstance.GetPropertyName(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetPropertyName(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public String PropertyValue
        {
            get
            {
                try { return m_wgInstance.GetPropertyValue(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetPropertyValue(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
