using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptionsTiff C# wrapper class
    /// </summary>
    public class CImageSaveOptionsTiff : CImageSaveOptions, IDisposable
    {
        #region Internal attributes
        private WGImageSaveOptionsTiff m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImageSaveOptionsTiff(IntPtr ptr, bool isFromCreate = false) : base(ptr,false)
        {
            m_wgInstance = new WGImageSaveOptionsTiff(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the Format property of the class to Tiff.
        /// </summary>
        public CImageSaveOptionsTiff() 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsTiff();
            var instancePtr = m_wgInstance.Create();
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        /// <summary>
        /// This method creates a new TiffImageSaveOption instance that is initialized with a TIFF save item.
        /// </summary>
        /// <param name="bAppendIfExists"> TRUE to specify that images are appended if the files already exist.</param>
        public CImageSaveOptionsTiff(bool bAppendIfExists) 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsTiff();
            var instancePtr = m_wgInstance.Create(bAppendIfExists);
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(bAppendIfExists);
				GC.KeepAlive(this);
			}
        } 

        ~CImageSaveOptionsTiff()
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
        /// This method returns a flag that indicates whether to append the saved image to an existing file or to
        /// overwrite the existing file with the same name but a different extension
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

        /// <summary>
        /// This method returns the number of rows in a strip of the image that is saved.
        /// </summary>
        public uint RowsPerStrip
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetRowsPerStrip();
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
					
				m_wgInstance.SetRowsPerStrip(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the compression type to use for black and white images.
        /// </summary>
        public TiffCompression BitonalCompression
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetBitonalCompression();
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
					
				m_wgInstance.SetBitonalCompression(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns whether or not a TIFF header is written.
        /// </summary>
        public bool WriteTiffHeader
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetWriteTiffHeader();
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
					
				m_wgInstance.SetWriteTiffHeader(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the compression type to use for colored images.
        /// </summary>
        public TiffCompression ColorCompression
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetColorCompression();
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
					
				m_wgInstance.SetColorCompression(value);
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
