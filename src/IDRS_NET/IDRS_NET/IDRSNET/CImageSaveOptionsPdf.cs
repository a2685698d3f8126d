using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptionsPdf C# wrapper class
    /// </summary>
    public class CImageSaveOptionsPdf : CImageSaveOptions, IDisposable
    {
        #region Internal attributes
        private WGImageSaveOptionsPdf m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImageSaveOptionsPdf(IntPtr ptr, bool isFromCreate = false) : base(ptr,false)
        {
            m_wgInstance = new WGImageSaveOptionsPdf(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the Format property of the class to Pdf.
        /// </summary>
        public CImageSaveOptionsPdf() 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsPdf();
            var instancePtr = m_wgInstance.Create();
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        ~CImageSaveOptionsPdf()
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
        /// This method returns the JPEG compression quality used for images in the PDF, where less quality means higher compression.
        /// </summary>
        public CompressionQuality JpegCompressionQualityFactor
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetJpegCompressionQualityFactor();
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
					
				m_wgInstance.SetJpegCompressionQualityFactor(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns whether or not the file has to be appended.
        /// </summary>
        public bool AppendIfExists
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetAppendIfExists();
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
					
				m_wgInstance.SetAppendIfExists(value);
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
