/*
 * Loads and saves images and pages through a native I/O object wrapped by WGImageIO, and offers
 * each operation twice: once for a file name and once for a Stream. Format options for PDF loading
 * and for TIFF, PDF, JPEG 2000, JPEG and PNG saving are read and set through properties that
 * forward to the same wrapper. Every call ends with GC.KeepAlive on this object and on its
 * reference arguments, so neither the wrapper nor a passed image, page or stream can be finalized
 * while the call is still running. Dispose and the finalizer share one flag, so the wrapper is
 * destroyed once.
 */
using System;
using System.IO;

#nullable enable
namespace IDRSNET
{
	public class CImageIO : IDisposable
	{

		private WGImageIO m_wgInstance;
		/// <summary>
		/// Adopts an existing native pointer instead of creating a new object, and passes
		/// isFromCreate unchanged to WGImageIO.
		/// </summary>
		internal CImageIO(IntPtr ptr, bool isFromCreate = false) {
			m_wgInstance = new WGImageIO(ptr, isFromCreate);
		}

		public CImageIO(CIDRS argIdrs)
		{
			try
			{
				m_wgInstance = new WGImageIO();
				m_wgInstance.Create(argIdrs);
			}
			finally
			{
				GC.KeepAlive(argIdrs);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Skips Create, and a pointer can be attached afterwards through SetPointer.
		/// </summary>
		internal CImageIO()
		{
			m_wgInstance = new WGImageIO();
		}

		~CImageIO()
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
		/// Destroys and nulls the wrapper on the first call only. Afterwards every load, save or
		/// option access throws a NullReferenceException, while further Dispose calls just repeat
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
		
		internal virtual IntPtr GetPointer()
		{
			return m_wgInstance.GetPointer();
		}

		internal virtual void SetPointer(IntPtr ptr)
		{
			m_wgInstance.SetPointer(ptr);
		}
		
		/// <summary>
		/// uiImageIndex defaults to 0, so callers that omit it load index 0 of the file.
		/// </summary>
		public CImage LoadImage(string strFileName, uint uiImageIndex = 0)
		{
			try
			{
				return m_wgInstance.LoadImage(strFileName, uiImageIndex);
			}
			finally
			{
				GC.KeepAlive(strFileName);
				GC.KeepAlive(uiImageIndex);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The stream stays reachable until loading returns, and this method neither closes nor
		/// disposes it.
		/// </summary>
		public CImage LoadImage(Stream argInputStream, uint uiImageIndex = 0)
		{
			try
			{
				return m_wgInstance.LoadImage(argInputStream, uiImageIndex);
			}
			finally
			{
				GC.KeepAlive(argInputStream);
				GC.KeepAlive(uiImageIndex);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The image argument is kept alive until saving returns, so a caller may drop its last
		/// reference right after the call.
		/// </summary>
		public void SaveImage(CImage argImage, string strFileName, ImageFormat ffFileFormat)
		{
			try
			{
				m_wgInstance.SaveImage(argImage, strFileName, ffFileFormat);
			}
			finally
			{
				GC.KeepAlive(argImage);
				GC.KeepAlive(strFileName);
				GC.KeepAlive(ffFileFormat);
				GC.KeepAlive(this);
			}
		}

		public void SaveImage(CImage argImage, Stream objStream, ImageFormat ffFileFormat)
		{
			try
			{
				m_wgInstance.SaveImage(argImage, objStream, ffFileFormat);
			}
			finally
			{
				GC.KeepAlive(argImage);
				GC.KeepAlive(objStream);
				GC.KeepAlive(ffFileFormat);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Page counterpart of LoadImage with the same index default, returning a CPage instead of
		/// a CImage.
		/// </summary>
		public CPage LoadPage(string strFileName, uint uiImageIndex = 0)
		{
			try
			{
				return m_wgInstance.LoadPage(strFileName, uiImageIndex);
			}
			finally
			{
				GC.KeepAlive(strFileName);
				GC.KeepAlive(uiImageIndex);
				GC.KeepAlive(this);
			}
		}

		public CPage LoadPage(Stream argInputStream, uint uiImageIndex = 0)
		{
			try
			{
				return m_wgInstance.LoadPage(argInputStream, uiImageIndex);
			}
			finally
			{
				GC.KeepAlive(argInputStream);
				GC.KeepAlive(uiImageIndex);
				GC.KeepAlive(this);
			}
		}

		public void SavePage(CPage argPage, string strFileName, ImageFormat ffFileFormat)
		{
			try
			{
				m_wgInstance.SavePage(argPage, strFileName, ffFileFormat);
			}
			finally
			{
				GC.KeepAlive(argPage);
				GC.KeepAlive(strFileName);
				GC.KeepAlive(ffFileFormat);
				GC.KeepAlive(this);
			}
		}

		public void SavePage(CPage argPage, Stream argStream, ImageFormat evFileFormat)
		{
			try
			{
				m_wgInstance.SavePage(argPage, argStream, evFileFormat);
			}
			finally
			{
				GC.KeepAlive(argPage);
				GC.KeepAlive(argStream);
				GC.KeepAlive(evFileFormat);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// File-name overload; the Stream overload below counts from an open stream instead.
		/// </summary>
		public uint GetPageCount(string strFileName)
		{
			try
			{
				return m_wgInstance.GetPageCount(strFileName);
			}
			finally
			{
				GC.KeepAlive(strFileName);
				GC.KeepAlive(this);
			}
		}

		public uint GetPageCount(Stream argInputStream)
		{
			try
			{
				return m_wgInstance.GetPageCount(argInputStream);
			}
			finally
			{
				GC.KeepAlive(argInputStream);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The getter returns the wrapper's options object and the setter hands a replacement to
		/// the wrapper. The other option properties below follow the same get/set pattern.
		/// </summary>
		public CImageSaveOptionsTiff TiffSaveOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetTiffSaveOptions();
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
					m_wgInstance.SetTiffSaveOptions(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CImageSaveOptionsPdf PdfSaveOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetPdfSaveOptions();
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
					m_wgInstance.SetPdfSaveOptions(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CImageLoadOptionsPdf PdfLoadOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetPdfLoadOptions();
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
					m_wgInstance.SetPdfLoadOptions(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CImageSaveOptionsJpeg2000 Jpeg2000SaveOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetJpeg2000SaveOptions();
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
					m_wgInstance.SetJpeg2000SaveOptions(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CImageSaveOptionsJpeg JpegSaveOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetJpegSaveOptions();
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
					m_wgInstance.SetJpegSaveOptions(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public CImageSaveOptionsPng PngSaveOptions
		{
			get
			{
				try
				{
					return m_wgInstance.GetPngSaveOptions();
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
					m_wgInstance.SetPngSaveOptions(value);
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
