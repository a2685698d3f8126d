using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq.Expressions;
namespace IDRSNET
{
	/**
<summary>
CImageIO exposes methods for loading and saving image and document files in different graphics formats.
</summary>
*/
	internal class WGImageIO : WrapperGlue,  IDisposable
	{
		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_Create(IntPtr argIdrs , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_Destroy(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_LoadImage(IntPtr argCImageIO , IntPtr strFileName , uint uiImageIndex , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_LoadImage3(IntPtr argCImageIO , IntPtr argInputStream , uint uiImageIndex , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SaveImage(IntPtr argCImageIO , IntPtr argImage , IntPtr strFileName , ImageFormat ffFileFormat , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SaveImage2(IntPtr argCImageIO , IntPtr argImage , IntPtr objStream , ImageFormat ffFileFormat , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_LoadPage(IntPtr argCImageIO , IntPtr strFileName , uint uiImageIndex , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_LoadPage3(IntPtr argCImageIO , IntPtr argInputStream , uint uiImageIndex , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SavePage(IntPtr argCImageIO , IntPtr argPage , IntPtr strFileName , ImageFormat ffFileFormat , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SavePage2(IntPtr argCImageIO , IntPtr argPage , IntPtr argStream , ImageFormat evFileFormat , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageIO_GetPageCount(IntPtr argCImageIO , IntPtr strFileName , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageIO_GetPageCount2(IntPtr argCImageIO , IntPtr argInputStream , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetPdfLoadOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetPdfLoadOptions(IntPtr argCImageIO , IntPtr argPdfLoadOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetJpegSaveOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetJpegSaveOptions(IntPtr argCImageIO , IntPtr argJpegSaveOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetJpeg2000SaveOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetJpeg2000SaveOptions(IntPtr argCImageIO , IntPtr argJpeg2000SaveOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetPngSaveOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetPngSaveOptions(IntPtr argCImageIO , IntPtr argPngSaveOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetPdfSaveOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetPdfSaveOptions(IntPtr argCImageIO , IntPtr argPdfSaveOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageIO_GetTiffSaveOptions(IntPtr argCImageIO , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageIO_SetTiffSaveOptions(IntPtr argCImageIO , IntPtr argTiffSaveOptions , ref idrs_exception pargException);


		internal WGImageIO(IntPtr ptr,  bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		} // WGImageIO constructor


		/**
<para>Constructs a CImageIO object using the default options.</para>
<para>Parameters:</para>
<para>[in] argIdrs: The idrs facade.</para>
<para>Returns: the pointer to the created native object.</para>
*/
		internal IntPtr Create(CIDRS argIdrs)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			m_isClassPointerFromCreate = false;
			m_classPointer = CImageIO_Create((argIdrs == null ? IntPtr.Zero : argIdrs.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			m_isClassPointerFromCreate = true;
			return m_classPointer;
		} // IntPtr Create(CIDRS argIdrs)


		/**
<para>Loads an image stored in a graphics file. In case of files that store more than one image (e.g. TIFF),
only the image specified by uiImageIndex will be loaded.</para>
<para>Parameters</para>
<para>[in] strFileName: Path name of the graphics file to load the image from.</para>
<para>[in] uiImageIndex: For multi-image files, the index of the image to load.</para>
<para>Returns: The image loaded from the file, or null if the loaded image is empty.</para>
*/
		internal CImage LoadImage(
			String strFileName,
			uint uiImageIndex
		)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			using (WGidrs_string wgstrFileName = new WGidrs_string(strFileName))
			{
				IntPtr value = CImageIO_LoadImage(m_classPointer , wgstrFileName.GetPointer() , uiImageIndex , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				CImage returnValue = new CImage(value , true);
				if (IsNullObject(value) == 1)
				{
					returnValue.Dispose();
					return null;
				}
				return returnValue;
			}
		} // CImage LoadImage(string strFileName , uint uiImageIndex)


		/** <summary>Loads an image from a stream</summary> */
		/**
<para>Parameters</para>
<para>[in] argInputStream: Input stream from which to load the image.</para>
<para>[in] uiImageIndex: For multi-image files, the index of the image to load.</para>
<para>Returns: The image loaded from the stream, or null if the loaded image is empty.</para>
*/
		internal CImage LoadImage(
			Stream argInputStream,
			uint uiImageIndex
		)
		{
			using (WGByteStreamHelper wgargInputStream = new WGByteStreamHelper(argInputStream))
			{
				idrs_exception exception;
				exception = new idrs_exception();
				IntPtr value = CImageIO_LoadImage3(m_classPointer , wgargInputStream.GetPointer() , uiImageIndex , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(wgargInputStream);
				CImage returnValue = new CImage(value , true);
				if (IsNullObject(value) == 1)
				{
					returnValue.Dispose();
					return null;
				}
				return returnValue;
			}
		} // CImage LoadImage(Stream argInputStream , uint uiImageIndex)


		/**
<para>Saves the image to a graphics file.</para>
<para>Parameters</para>
<para>[in] argImage: Image to be saved.</para>
<para>[in] strFileName: Path name of the graphics file to be used.</para>
<para>[in] ffFileFormat: Format of the graphics file to be written.</para>
*/
		internal void SaveImage(
			CImage argImage,
			String strFileName,
			ImageFormat ffFileFormat
		)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			using (WGidrs_string wgstrFileName = new WGidrs_string(strFileName))
			{
				CImageIO_SaveImage(m_classPointer , (argImage == null ? IntPtr.Zero : argImage.GetPointer()) , wgstrFileName.GetPointer() , ffFileFormat , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
			}
		} // void SaveImage(CImage argImage , string strFileName , ImageFormat ffFileFormat)


		/** <summary>Saves an image into a stream</summary> */
		/**
<para>Parameters</para>
<para>[in] argImage: Image to be saved.</para>
<para>[in] objStream: Output stream to write the image to.</para>
<para>[in] ffFileFormat: Format of the graphics file to be written.</para>
*/
		internal void SaveImage(
			CImage argImage,
			Stream objStream,
			ImageFormat ffFileFormat
		)
		{
			using (WGByteStreamHelper wgobjStream = new WGByteStreamHelper(objStream))
			{
				idrs_exception exception;
				exception = new idrs_exception();
				CImageIO_SaveImage2(m_classPointer , (argImage == null ? IntPtr.Zero : argImage.GetPointer()) , wgobjStream.GetPointer() , ffFileFormat , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(wgobjStream);
			}
		} // void SaveImage(CImage argImage , Stream objStream , ImageFormat ffFileFormat)


		/**
<para>Loads an image from a graphics file as a CPage object.</para>
<para>Parameters</para>
<para>[in] strFileName: Path name of the graphics file to load the image from.</para>
<para>[in] uiImageIndex: For multi-image files, the index of the image to load.</para>
<para>Returns: The CPage object built from the file, or null if the built CPage object is empty.</para>
*/
		internal CPage LoadPage(
			String strFileName,
			uint uiImageIndex
		)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			using (WGidrs_string wgstrFileName = new WGidrs_string(strFileName))
			{
				IntPtr value = CImageIO_LoadPage(m_classPointer , wgstrFileName.GetPointer() , uiImageIndex , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				CPage returnValue = new CPage(value , true);
				if (IsNullObject(value) == 1)
				{
					returnValue.Dispose();
					return null;
				}
				return returnValue;
			}
		} // CPage LoadPage(string strFileName , uint uiImageIndex)


		/**
<para>Loads an image from a stream as a CPage object.</para>
<para>Parameters</para>
<para>[in] argInputStream: Input stream to load the image from.</para>
<para>[in] uiImageIndex: For multi-image files, the index of the image to load.</para>
<para>Returns: The CPage object built from the stream, or null if the built CPage object is empty.</para>
*/
		internal CPage LoadPage(
			Stream argInputStream,
			uint uiImageIndex
		)
		{
			using (WGByteStreamHelper wgargInputStream = new WGByteStreamHelper(argInputStream))
			{
				idrs_exception exception;
				exception = new idrs_exception();
				IntPtr value = CImageIO_LoadPage3(m_classPointer , wgargInputStream.GetPointer() , uiImageIndex , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(wgargInputStream);
				CPage returnValue = new CPage(value , true);
				if (IsNullObject(value) == 1)
				{
					returnValue.Dispose();
					return null;
				}
				return returnValue;
			}
		} // CPage LoadPage(Stream argInputStream , uint uiImageIndex)


		/**
<para>Saves a CPage object to a graphics file.</para>
<para>Parameters</para>
<para>[in] argPage: Image to be saved as a CPage object.</para>
<para>[in] strFileName: Path name of the graphics file to be used.</para>
<para>[in] ffFileFormat: Format of the graphics file to be written.</para>
*/
		internal void SavePage(
			CPage argPage,
			String strFileName,
			ImageFormat ffFileFormat
		)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			using (WGidrs_string wgstrFileName = new WGidrs_string(strFileName))
			{
				CImageIO_SavePage(m_classPointer , (argPage == null ? IntPtr.Zero : argPage.GetPointer()) , wgstrFileName.GetPointer() , ffFileFormat , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
			}
		} // void SavePage(CPage argPage , string strFileName , ImageFormat ffFileFormat)


		/**
<para>Saves a CPage object to a stream.</para>
<para>Parameters</para>
<para>[in] argPage: Image to be saved as a CPage object.</para>
<para>[in] argStream: Output stream to write the image to.</para>
<para>[in] evFileFormat: Format of the graphics file to be written.</para>
*/
		internal void SavePage(
			CPage argPage,
			Stream argStream,
			ImageFormat evFileFormat
		)
		{
			using (WGByteStreamHelper wgargStream = new WGByteStreamHelper(argStream))
			{
				idrs_exception exception;
				exception = new idrs_exception();
				CImageIO_SavePage2(m_classPointer , (argPage == null ? IntPtr.Zero : argPage.GetPointer()) , wgargStream.GetPointer() , evFileFormat , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(wgargStream);
			}
		} // void SavePage(CPage argPage , Stream argStream , ImageFormat evFileFormat)


		/**
<para>Returns the number of images (e.g. frames) stored in a graphics file.</para>
<para>Parameters</para>
<para>[in] strFileName: Path name of the graphics file.</para>
<para>Returns: The number of images contained in the file.</para>
*/
		internal uint GetPageCount(
			String strFileName
		)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			using (WGidrs_string wgstrFileName = new WGidrs_string(strFileName))
			{
				uint returnValue = CImageIO_GetPageCount(m_classPointer , wgstrFileName.GetPointer() , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				return returnValue;
			}
		} // uint GetPageCount(string strFileName)


		/**
<para>Returns the number of images (e.g. frames) stored in an input stream.</para>
<para>Parameters</para>
<para>[in] argInputStream: Input stream containing the image file.</para>
<para>Returns: The number of images contained in the input stream.</para>
*/
		internal uint GetPageCount(
			Stream argInputStream
		)
		{
			using (WGByteStreamHelper wgargInputStream = new WGByteStreamHelper(argInputStream))
			{
				idrs_exception exception;
				exception = new idrs_exception();
				uint returnValue = CImageIO_GetPageCount2(m_classPointer , wgargInputStream.GetPointer() , ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(wgargInputStream);
				return returnValue;
			}
		} // uint GetPageCount(Stream argInputStream)


		/** <summary>Contains a CImageLoadOptionsPdf instance describing the options used when loading PDF documents.</summary> */
		internal CImageLoadOptionsPdf GetPdfLoadOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetPdfLoadOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageLoadOptionsPdf returnValue = new CImageLoadOptionsPdf(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageLoadOptionsPdf GetPdfLoadOptions()
		internal void SetPdfLoadOptions(CImageLoadOptionsPdf argPdfLoadOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetPdfLoadOptions(m_classPointer , (argPdfLoadOptions == null ? IntPtr.Zero : argPdfLoadOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetPdfLoadOptions(CImageLoadOptionsPdf argPdfLoadOptions)


		/** <summary>Contains a CImageSaveOptionsJpeg instance describing the options used when saving images in JPEG format.</summary> */
		internal CImageSaveOptionsJpeg GetJpegSaveOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetJpegSaveOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageSaveOptionsJpeg returnValue = new CImageSaveOptionsJpeg(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageSaveOptionsJpeg GetJpegSaveOptions()
		internal void SetJpegSaveOptions(CImageSaveOptionsJpeg argJpegSaveOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetJpegSaveOptions(m_classPointer , (argJpegSaveOptions == null ? IntPtr.Zero : argJpegSaveOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetJpegSaveOptions(CImageSaveOptionsJpeg argJpegSaveOptions)


		/** <summary>Contains a CImageSaveOptionsJpeg2000 instance describing the options used when saving images in JPEG2000 format.</summary> */
		internal CImageSaveOptionsJpeg2000 GetJpeg2000SaveOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetJpeg2000SaveOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageSaveOptionsJpeg2000 returnValue = new CImageSaveOptionsJpeg2000(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageSaveOptionsJpeg2000 GetJpeg2000SaveOptions()
		internal void SetJpeg2000SaveOptions(CImageSaveOptionsJpeg2000 argJpeg2000SaveOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetJpeg2000SaveOptions(m_classPointer , (argJpeg2000SaveOptions == null ? IntPtr.Zero : argJpeg2000SaveOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetJpeg2000SaveOptions(CImageSaveOptionsJpeg2000 argJpeg2000SaveOptions)


		/** <summary>Contains a CImageSaveOptionsPng instance describing the options used when saving images in PNG format.</summary> */
		internal CImageSaveOptionsPng GetPngSaveOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetPngSaveOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageSaveOptionsPng returnValue = new CImageSaveOptionsPng(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageSaveOptionsPng GetPngSaveOptions()
		internal void SetPngSaveOptions(CImageSaveOptionsPng argPngSaveOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetPngSaveOptions(m_classPointer , (argPngSaveOptions == null ? IntPtr.Zero : argPngSaveOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetPngSaveOptions(CImageSaveOptionsPng argPngSaveOptions)


		/** <summary>Contains a CImageSaveOptionsPdf instance describing the options used when saving images in PDF format.</summary> */
		internal CImageSaveOptionsPdf GetPdfSaveOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetPdfSaveOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageSaveOptionsPdf returnValue = new CImageSaveOptionsPdf(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageSaveOptionsPdf GetPdfSaveOptions()
		internal void SetPdfSaveOptions(CImageSaveOptionsPdf argPdfSaveOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetPdfSaveOptions(m_classPointer , (argPdfSaveOptions == null ? IntPtr.Zero : argPdfSaveOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetPdfSaveOptions(CImageSaveOptionsPdf argPdfSaveOptions)


		/** <summary>Contains a CImageSaveOptionsTiff instance describing the options used when saving images in TIFF format.</summary> */
		internal CImageSaveOptionsTiff GetTiffSaveOptions()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			IntPtr value = CImageIO_GetTiffSaveOptions(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			CImageSaveOptionsTiff returnValue = new CImageSaveOptionsTiff(value , true);
			if (IsNullObject(value) == 1)
			{
				returnValue.Dispose();
				return null;
			}
			return returnValue;
		} // CImageSaveOptionsTiff GetTiffSaveOptions()
		internal void SetTiffSaveOptions(CImageSaveOptionsTiff argTiffSaveOptions)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_SetTiffSaveOptions(m_classPointer , (argTiffSaveOptions == null ? IntPtr.Zero : argTiffSaveOptions.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
		} // void SetTiffSaveOptions(CImageSaveOptionsTiff argTiffSaveOptions)


		/** <summary>Default constructor</summary> */
		internal WGImageIO()
		{
			SetDllImportResolver();
		}


		/**
<para>Destroys the native object.</para>
<para>Only an object whose pointer was obtained through Create, or that was constructed with isFromCreate set to true,
is destroyed; on any other object this method has no effect.</para>
*/
		internal void Destroy()
		{
			if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
			{
				return;
			}
			idrs_exception exception;
			exception = new idrs_exception();
			CImageIO_Destroy(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			m_classPointer = System.IntPtr.Zero;
		} // void Destroy()


		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}


		/** <summary>Returns the internal raw pointer.</summary> */
		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}


		/** <summary>Sets the internal raw pointer.</summary> */
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}

	}
}
