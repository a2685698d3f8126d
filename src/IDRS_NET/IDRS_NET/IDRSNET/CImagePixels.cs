using System;

namespace IDRSNET
{
    /// <summary>
    /// ImagePixels C# wrapper class
    /// </summary>
    public class CImagePixels : IDisposable
    {
        #region Internal attributes
        private WGImagePixels m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        internal CImagePixels(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGImagePixels(ptr, isFromCreate);
        }

        internal CImagePixels()
        {
            m_wgInstance = new WGImagePixels();
        }

        ~CImagePixels()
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
        /// This method sets the image pixels color depending on the format of the image.
        /// </summary>
        public void SetPixelColor(uint uiCol, uint uiRow, CIDRSColor color)
        {
            try
            {
				m_wgInstance.SetPixelColor(uiCol, uiRow, color);
			}
            finally
            {
				GC.KeepAlive(uiCol);
				GC.KeepAlive(uiRow);
				GC.KeepAlive(color);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method returns the image pixels color.
        /// </summary>
        public CIDRSColor GetPixelColor(uint uiCol, uint uiRow)
        {
            try
            {
				
				return m_wgInstance.GetPixelColor(uiCol, uiRow);
			}
            finally
            {
				GC.KeepAlive(uiCol);
				GC.KeepAlive(uiRow);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method fills the buffer in a format independent way based on the Color argument.
        /// </summary>
        public void FillBitmap(CIDRSColor color)
        {
            try
            {
				m_wgInstance.FillBitmap(color);
			}
            finally
            {
				GC.KeepAlive(color);
				GC.KeepAlive(this);
			}
        }

        /// <summary>
        /// This method returns the size in bytes required from a buffer to represent an image with the settings passed to it.
        /// </summary>
        public static uint GetImageSize(uint uiWidth, uint uiHeight, ColorMode cmColorMode)
        {
            try
            {
				
				return WGImagePixels.GetImageSize(uiWidth, uiHeight, cmColorMode);
			}
            finally
            {
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(uiHeight);
				GC.KeepAlive(cmColorMode);
			}
        }

        /// <summary>
        /// This method returns the width of a byte required from a buffer to represent an image with the settings passed to it
        /// </summary>
        public static uint GetByteWidth(uint uiWidth, ColorMode cmColorMode)
        {
            try
            {
				
				return WGImagePixels.GetByteWidth(uiWidth, cmColorMode);
			}
            finally
            {
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(cmColorMode);
			}
        }

        #endregion

        #region Properties
        /// <summary>
        /// This method returns the width of the image buffer.
        /// </summary>
        public uint Width
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetWidth();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the current color mode of the image stored.
        /// </summary>
        public ColorMode ColorMode
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetColorMode();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the image buffer size in bytes
        /// </summary>
        public uint PixelsBufferSize
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetPixelsBufferSize();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the height of the image buffer.
        /// </summary>
        public uint Height
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetHeight();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the image buffer.
        /// </summary>
        public byte[] PixelsBuffer
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetPixelsBuffer();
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
					m_wgInstance.SetPixelsBuffer(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns the width of a data row in bytes contained in the image pixels.
        /// </summary>
        public uint ByteWidth
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetByteWidth();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        /// <summary>
        /// This method returns a pointer to the image pixels.
        /// </summary>
        public IntPtr Pixels
        {
            get
            {
				try
				{
					
				return m_wgInstance.GetPixels();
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
