using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSource C# wrapper class
    /// </summary>
    public class CImageSource : IDisposable
    {
        #region Internal attributes
        private WGImageSource m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImageSource(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImageSource(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor creates a new ImageSource instance for the specified CIDRS instance.
        /// </summary>
        public CImageSource(CIDRS argIDRS) 
        {
            try
            {
				
            m_wgInstance = new WGImageSource();
            m_wgInstance.Create(argIDRS);
			}
            finally
            {
				GC.KeepAlive(argIDRS);
				GC.KeepAlive(this);
			}
        } 

        internal CImageSource()
        {
            m_wgInstance = new WGImageSource();
        }

        ~CImageSource()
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
        /// This method guesses the specified CImage instance's source type.
        /// </summary>
        public ImageSource EstimateSourceType(CImage argImage)
        {
            try
            {
				
				return m_wgInstance.EstimateSourceType(argImage);
			}
            finally
            {
				GC.KeepAlive(argImage);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method guesses the specified file's source type.
        /// </summary>
        public ImageSource EstimateSourceType(string strFilePath)
        {
            try
            {
				
				return m_wgInstance.EstimateSourceType(strFilePath);
			}
            finally
            {
				GC.KeepAlive(strFilePath);
				GC.KeepAlive(this);
			}
        }

        #endregion

    }

}
