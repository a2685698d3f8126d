using System;

namespace IDRSNET
{
    /// <summary>
    /// ImagePluginCapability C# wrapper class
    /// </summary>
    /// <seealso cref="CImagePluginCapabilities"/>
    public class CImagePluginCapability : IDisposable
    {
        #region Internal attributes
        private WGImagePluginCapability m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImagePluginCapability(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImagePluginCapability(ptr, isFromCreate);
        }

        /// <summary>
        /// This method creates a new ImagePluginCapability instance.
        /// </summary>
        public CImagePluginCapability() 
        {
            try
            {
				
            m_wgInstance = new WGImagePluginCapability();
            m_wgInstance.Create();
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        /// <summary>
        /// This method creates a new ImagePluginCapability instance with the basic information on a supported image format.
        /// </summary>
        public CImagePluginCapability(ImageFormat ffFileFormat, bool bCanSaveFormat, bool bCanLoadFormat, CImageSaveOptions argImageSaveOptions) 
        {
            try
            {
				
            m_wgInstance = new WGImagePluginCapability();
            m_wgInstance.Create(ffFileFormat, bCanSaveFormat, bCanLoadFormat, argImageSaveOptions);
			}
            finally
            {
				GC.KeepAlive(ffFileFormat);
				GC.KeepAlive(bCanSaveFormat);
				GC.KeepAlive(bCanLoadFormat);
				GC.KeepAlive(argImageSaveOptions);
				GC.KeepAlive(this);
			}
        } 

        ~CImagePluginCapability()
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

        #region Properties
        /// <summary>
        /// This method returns a flag that indicates whether or not the plugin provides methods for loading the specified image format.
        /// </summary>
        public bool CanLoad
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetCanLoad();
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
					
				m_wgInstance.SetCanLoad(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns a flag that indicates whether or not the plugin provides methods for saving images in this format.
        /// </summary>
        public bool CanSave
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetCanSave();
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
					
				m_wgInstance.SetCanSave(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the image format described by this capability.
        /// </summary>
        public ImageFormat FileFormat
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetFileFormat();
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
					
				m_wgInstance.SetFileFormat(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns an image save options instance to specify how an image of this format is saved.
        /// </summary>
        public CImageSaveOptions ImageSaveOptions
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetImageSaveOptions();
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
					
				m_wgInstance.SetImageSaveOptions(value);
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
