using System;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
namespace IDRSNET
{
	/**
<summary>
This class defines options for loading images from graphics files of a given image format.
</summary>
*/
	internal class WGImageLoadOptions : WrapperGlue,  IDisposable
	{
		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr CImageLoadOptions_Create(ImageFormat evImageFormat , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern void CImageLoadOptions_Destroy(IntPtr argCImageLoadOptions , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern ImageFormat CImageLoadOptions_GetImageFormat(IntPtr argCImageLoadOptions , ref idrs_exception pargException);


		internal WGImageLoadOptions(IntPtr ptr,  bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		} // WGImageLoadOptions constructor


		/** <summary>Constructor which sets a specific image format</summary> */
		/**
<para>Creates a CImageLoadOptions object which will load images in the specified format.</para>
<para>Parameters:</para>
<para>[in] evImageFormat: Format of the graphics file which will be loaded.</para>
<para>Returns: the pointer to the created native object.</para>
*/
		internal IntPtr Create(ImageFormat evImageFormat)
		{
			idrs_exception exception;
			exception = new idrs_exception();
			m_isClassPointerFromCreate = false;
			m_classPointer = CImageLoadOptions_Create(evImageFormat , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			m_isClassPointerFromCreate = true;
			return m_classPointer;
		} // IntPtr Create(ImageFormat evImageFormat)


		/**
<para>Returns the image format of the current object.</para>
<para>Returns: the image format of the current object.</para>
*/
		internal ImageFormat GetImageFormat()
		{
			idrs_exception exception;
			exception = new idrs_exception();
			ImageFormat returnValue = CImageLoadOptions_GetImageFormat(m_classPointer , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // ImageFormat GetImageFormat()


		/** <summary>Default constructor</summary> */
		internal WGImageLoadOptions()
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
			CImageLoadOptions_Destroy(m_classPointer , ref exception);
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
