using System;

namespace IDRSNET
{
    /// <summary>
    /// The object list of page size options
    /// </summary>
    public class CPageSizeOptions : IDisposable
    {
        private WGPageSizeOptions m_wgInstance;
        private bool m_disposedValue;

        internal CPageSizeOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageSizeOptions(ptr, isFromCreate);
        }

        public CPageSizeOptions()
        {
            try
            {
                m_wgInstance = new WGPageSizeOptions();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageSizeOptions()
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

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Enable/disable the given page size in the options
        /// </summary>
        /// <param name="evPageSize"> One of the rectangular page size values</param>
        /// <param name="evPageOrientation"> Page orientation, since rectangular page</param>
        /// <param name="bEnable">Enable flag</param>
        public void EnablePageSize(PageSize evPageSize, PaperOrientation evPageOrientation, bool bEnable)
        {
            try
            {
                m_wgInstance.EnablePageSize(evPageSize, evPageOrientation, bEnable);
            }
            finally
            {
                GC.KeepAlive(evPageSize);
                GC.KeepAlive(evPageOrientation);
                GC.KeepAlive(bEnable);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Returns whether the page size option is enabled
        /// </summary>
        /// <param name="evPageSize">One of the rectangular page size values</param>
        /// <param name="evPageOrientation"> Page orientation</param>
        /// <returns>Whether the page size is enabled</returns>
        public bool IsPageSizeEnabled(PageSize evPageSize, PaperOrientation evPageOrientation)
        {
            try
            {
                return m_wgInstance.IsPageSizeEnabled(evPageSize, evPageOrientation);
            }
            finally
            {
                GC.KeepAlive(evPageSize);
                GC.KeepAlive(evPageOrientation);
                GC.KeepAlive(this);
            }
        }
    }
}
