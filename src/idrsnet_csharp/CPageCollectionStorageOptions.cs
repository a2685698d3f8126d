using System;

namespace IDRSNET
{

    /// <summary>
    /// This class is initialized before get multipage document processing
    /// It is providing parameters for IDRSmultipage class handling storage options for memory threshold, image compression
    /// </summary>
    public class CPageCollectionStorageOptions : IDisposable
    {
        #region Private members

        // WGPageCollectionStorageOptions instance

        private WGPageCollectionStorageOptions m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CPageCollectionStorageOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageCollectionStorageOptions(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CPageCollectionStorageOptions()
        {
            try
            {
                m_wgInstance = new WGPageCollectionStorageOptions();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageCollectionStorageOptions()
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


        internal virtual IntPtr GetPointer() { return m_wgInstance.GetPointer(); }

        internal virtual void SetPointer(IntPtr ptr) { m_wgInstance.SetPointer(ptr); }

        #region Public functions

        /// <summary>
        /// Keep all pages in the multipage collection.
        /// If switched off, pages are put to disk fully processed 
        /// and processing result is kept only, file must be reloaded for any next processing
        /// </summary>
        /// <returns></returns>
        public bool KeepProcessedPages
        {
            get
            {
                try
                {
                    return m_wgInstance.GetKeepProcessedPages();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetKeepProcessedPages(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get memory allocation threshold keeping pages in memory before switching to disk storage
        /// </summary>
        /// <returns></returns>
        public ulong MemoryThreshold
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMemoryThreshold();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetMemoryThreshold(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the storage path preferred for disk storage of pages
        /// </summary>
        /// <returns></returns>
        public string StorageFolder
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStorageFolder();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetStorageFolder(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get the storage images save options used to save pages in memory
        /// </summary>
        /// <returns>Page image compression options</returns>
        public CImageSaveOptions ImageCompression
        {
            get
            {
                try
                {
                    return m_wgInstance.GetImageCompression();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetImageCompression(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion Public functions
    }
}
