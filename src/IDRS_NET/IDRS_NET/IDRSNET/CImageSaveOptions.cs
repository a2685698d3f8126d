using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptions C# wrapper class
    /// </summary>
    public class CImageSaveOptions : IDisposable
    {
        #region Internal attributes
        private WGImageSaveOptions m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImageSaveOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImageSaveOptions(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the ImageFormat property of the class to a value that is passed.
        /// </summary>
        public CImageSaveOptions(ImageFormat evImageFormat) 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptions();
            m_wgInstance.Create(evImageFormat);
			}
            finally
            {
				GC.KeepAlive(evImageFormat);
				GC.KeepAlive(this);
			}
        } 

        internal CImageSaveOptions()
        {
            m_wgInstance = new WGImageSaveOptions();
        }

        ~CImageSaveOptions()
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
        /// This method returns the format in which to save the image.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetImageFormat();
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
