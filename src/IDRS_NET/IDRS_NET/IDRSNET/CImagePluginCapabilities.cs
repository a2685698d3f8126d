using System;

namespace IDRSNET
{
    /// <summary>
    /// ImagePluginCapabilities C# wrapper class
    /// </summary>
    public class CImagePluginCapabilities : IDisposable
    {
        #region Internal attributes
        private WGImagePluginCapabilities m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImagePluginCapabilities(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImagePluginCapabilities(ptr, isFromCreate);
        }

        /// <summary>
        /// This method creates a new CImagePluginCapabilities class.
        /// </summary>
        public CImagePluginCapabilities() 
        {
            try
            {
				
            m_wgInstance = new WGImagePluginCapabilities();
            m_wgInstance.Create();
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        ~CImagePluginCapabilities()
        {
            if (!(m_disposedValue))
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose pattern implementation
        /// </summary>
        public virtual void Dispose()
        {
            if (!(m_disposedValue))
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion
		
        #region Internal routines
        internal virtual IntPtr GetPointer()
        {
			return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
			m_wgInstance.SetPointer(ptr);

        }

        #endregion

		
		#region Public methods
        /// <summary>
        /// This method adds the specified CImagePluginCapability instance to the CImagePluginCapabilities collection.
        /// </summary>
        public void Add(CImagePluginCapability argCapability)
        {
            try
            {
				m_wgInstance.Add(argCapability);
			}
            finally
            {
				GC.KeepAlive(argCapability);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method appends the specified array of CImagePluginCapability instances to the CImagePluginCapabilities collection.
        /// </summary>
        public void Add(CImagePluginCapability[] xCapabilities)
        {
            try
            {
				m_wgInstance.Add(xCapabilities);
			}
            finally
            {
				GC.KeepAlive(xCapabilities);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method returns the CImagePluginCapability at the specified index.
        /// </summary>
        public CImagePluginCapability GetAt(uint uiIndex)
        {
            try
            {
				
				return m_wgInstance.GetAt(uiIndex);
			}
            finally
            {
				GC.KeepAlive(uiIndex);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method Removes the CImagePluginCapability at the specified index.
        /// </summary>
        public void RemoveAt(uint uiIndex)
        {
            try
            {
				m_wgInstance.RemoveAt(uiIndex);
			}
            finally
            {
				GC.KeepAlive(uiIndex);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method removes all CImagPluginCapability instances from the CImagePluginCapabilities collection.
        /// </summary>
        public void RemoveAll()
        {
            try
            {
				m_wgInstance.RemoveAll();
			}
            finally
            {
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method determines whether the values of the specified CImageLoadOptions instance
        /// are supported by the CImagePluginCapabilities collection.
        /// </summary>
        public bool CanLoad(CImageLoadOptions argImageLoadOptions)
        {
            try
            {
				
				return m_wgInstance.CanLoad(argImageLoadOptions);
			}
            finally
            {
				GC.KeepAlive(argImageLoadOptions);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method determines whether the CanSave, FileFormat and ImageSaveOptions members 
        /// of the specified CImageSaveOptions instance are supported by the CImagePluginCapabilities collection.
        /// </summary>
        public bool CanSave(CImageSaveOptions argImageSaveOptions)
        {
            try
            {
				
				return m_wgInstance.CanSave(argImageSaveOptions);
			}
            finally
            {
				GC.KeepAlive(argImageSaveOptions);
				GC.KeepAlive(this);
			}
        }

        #endregion

        #region Properties
        /// <summary>
        /// This method returns the number of CImagePluginCapability instances in the CImagePluginCapabilities collection.
        /// </summary>
        public uint Count
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetCount();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        #endregion

    }

}
