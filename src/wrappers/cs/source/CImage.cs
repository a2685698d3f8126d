/*
 * Wraps a native image behind a disposable managed object that forwards every call to the WGImage
 * instance held in m_wgInstance. The public constructors create a new image in one of three ways:
 * empty, with a given size, color mode and resolution, or from another image. The internal
 * constructors either adopt an existing pointer or leave the wrapper unset. Each forwarded call
 * ends with GC.KeepAlive(this), so the finalizer, which destroys the wrapper, cannot run until the
 * call has returned. Dispose and the finalizer share one flag, so the wrapper is destroyed only
 * once.
 */
using System;

#nullable enable
namespace IDRSNET
{
	public class CImage : IDisposable
	{

		private WGImage m_wgInstance;
		/// <summary>
		/// Adopts a pointer that already exists instead of calling Create, and hands the
		/// isFromCreate flag unchanged to WGImage.
		/// </summary>
		internal CImage(IntPtr ptr, bool isFromCreate = false) {
			m_wgInstance = new WGImage(ptr, isFromCreate);
		}

		public CImage(CIDRS argIDRS)
		{
			try
			{
				m_wgInstance = new WGImage();
				m_wgInstance.Create(argIDRS);
			}
			finally
			{
				GC.KeepAlive(argIDRS);
				GC.KeepAlive(this);
			}
		}

		public CImage(CIDRS argIDRS, uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution)
		{
			try
			{
				m_wgInstance = new WGImage();
				m_wgInstance.Create(argIDRS, uiWidth, uiHeight, colorMode, uiResolution);
			}
			finally
			{
				GC.KeepAlive(argIDRS);
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(uiHeight);
				GC.KeepAlive(colorMode);
				GC.KeepAlive(uiResolution);
				GC.KeepAlive(this);
			}
		}

		public CImage(CImage argImage)
		{
			try
			{
				m_wgInstance = new WGImage();
				m_wgInstance.Create(argImage);
			}
			finally
			{
				GC.KeepAlive(argImage);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Builds the wrapper without calling Create, and SetPointer can attach a pointer
		/// afterwards.
		/// </summary>
		internal CImage()
		{
			m_wgInstance = new WGImage();
		}

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization, and the
		/// flag still guards against destroying twice.
		/// </summary>
		~CImage()
		{
			if (!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;

				m_disposedValue = true;
			}
		}

		#region IDisposable Support
		private bool m_disposedValue;
		/// <summary>
		/// After the first call m_wgInstance is null, so any later member access on this image
		/// throws a NullReferenceException, while repeated Dispose calls only reach
		/// SuppressFinalize.
		/// </summary>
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
		#endregion
		
		/// <summary>
		/// Virtual so that a derived wrapper can return its own pointer instead of this class's.
		/// </summary>
		internal virtual IntPtr GetPointer()
		{
			return m_wgInstance.GetPointer();
		}

		internal virtual void SetPointer(IntPtr ptr)
		{
			m_wgInstance.SetPointer(ptr);
		}
		
		public void CreateBitmap(uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution)
		{
			try
			{
				m_wgInstance.CreateBitmap(uiWidth, uiHeight, colorMode, uiResolution);
			}
			finally
			{
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(uiHeight);
				GC.KeepAlive(colorMode);
				GC.KeepAlive(uiResolution);
				GC.KeepAlive(this);
			}
		}

		public void CreateBitmap(uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution, ILineReader lrLineReader)
		{
			try
			{
				m_wgInstance.CreateBitmap(uiWidth, uiHeight, colorMode, uiResolution, lrLineReader);
			}
			finally
			{
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(uiHeight);
				GC.KeepAlive(colorMode);
				GC.KeepAlive(uiResolution);
				GC.KeepAlive(lrLineReader);
				GC.KeepAlive(this);
			}
		}

		public CImage Clone()
		{
			try
			{
				return m_wgInstance.Clone();
			}
			finally
			{
				GC.KeepAlive(this);
			}
		}

		public bool IsDefaultResolution()
		{
			try
			{
				return m_wgInstance.IsDefaultResolution();
			}
			finally
			{
				GC.KeepAlive(this);
			}
		}

		public uint ImageSize
		{
			get
			{
				try
				{
					return m_wgInstance.GetImageSize();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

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

		public uint BitsPerPixel
		{
			get
			{
				try
				{
					return m_wgInstance.GetBitsPerPixel();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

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

		public CImagePixels ImagePixels
		{
			get
			{
				try
				{
					return m_wgInstance.GetImagePixels();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CIDRS IDRS
		{
			get
			{
				try
				{
					return m_wgInstance.GetIDRS();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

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

		public uint Resolution
		{
			get
			{
				try
				{
					return m_wgInstance.GetResolution();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			// Forwards the new resolution without any range check here. CImageLimits exposes the
			// minimum and maximum resolution values.
			set
			{
				try
				{
					m_wgInstance.SetResolution(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}
	}
}
#nullable disable
