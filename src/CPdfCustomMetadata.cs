/*
 * Creates and holds a native PDF custom metadata object through a WGPdfCustomMetadata helper and
 * exposes no properties of its own beyond what CPdfCustomMetadataContainer provides. Its public
 * constructor runs the container's internal parameterless constructor, creates the native object,
 * and then calls base.SetPointer so that the container's helper and the layers beneath it share
 * the handle.
 */
using System;

namespace IDRSNET
{
    public class CPdfCustomMetadata : CPdfCustomMetadataContainer, IDisposable
    {
        private WGPdfCustomMetadata m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base always receives false; this helper owns the handle only when isFromCreate is
        /// true.
        /// </summary>
        internal CPdfCustomMetadata(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPdfCustomMetadata(ptr, isFromCreate);
        }

        public CPdfCustomMetadata()
        {
            try
            {
                m_wgInstance = new WGPdfCustomMetadata();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPdfCustomMetadata()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public override void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
    }
}
