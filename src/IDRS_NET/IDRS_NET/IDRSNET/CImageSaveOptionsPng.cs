using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptionsPng C# wrapper class
    /// </summary>
    public class CImageSaveOptionsPng : CImageSaveOptions, IDisposable
    {
        #region Internal attributes
        private WGImageSaveOptionsPng m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImageSaveOptionsPng(IntPtr ptr, bool isFromCreate = false) : base(ptr,false)
        {
            m_wgInstance = new WGImageSaveOptionsPng(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the Format property of the class to Png.
        /// </summary>
        public CImageSaveOptionsPng() 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsPng();
            var instancePtr = m_wgInstance.Create();
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        ~CImageSaveOptionsPng()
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
        public override void Dispose()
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
        internal override IntPtr GetPointer()
        {
			return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
			m_wgInstance.SetPointer(ptr);
			base.SetPointer(ptr);

        }

        #endregion

        #region Properties
        /// <summary>
        /// This method returns the desired ZLIB compression level
        /// </summary>
        public CompressionLevel CompressionLevel
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetCompressionLevel();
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
					
				m_wgInstance.SetCompressionLevel(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the Mode of the transparent pixels handled during the compression
        /// of the Png image
        /// </summary>
        public PngTransparencyMode TransparencyMode
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetTransparencyMode();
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
					
				m_wgInstance.SetTransparencyMode(value);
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
