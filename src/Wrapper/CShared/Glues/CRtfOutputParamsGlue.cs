/*
 * Wraps one native RTF output-parameter object that holds a page layout, JPEG compression options
 * and page-size options. Unlike the other creators here, Create takes no engine handle and builds
 * the object from a PageLayout alone; this class offers no setter for the layout afterwards. The
 * option getters wrap the handles the native object hands back in new managed objects, or return
 * null when the library reports a null object. The setters pass an option wrapper's handle, or
 * zero for null, into the native object. Destroy frees the object only when this wrapper created
 * it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGRtfOutputParams : WrapperGlue, IDisposable
	{
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CRtfOutputParams_Create(PageLayout evPageLayout, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRtfOutputParams_Destroy(IntPtr argCRtfOutputParams, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern PageLayout CRtfOutputParams_GetPageLayout(IntPtr argCRtfOutputParams, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CRtfOutputParams_GetJpegCompressionOptions(IntPtr argCRtfOutputParams, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRtfOutputParams_SetJpegCompressionOptions(IntPtr argCRtfOutputParams, IntPtr argJpegCompressionOptions, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CRtfOutputParams_GetPageSizeOptions(IntPtr argCRtfOutputParams, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRtfOutputParams_SetPageSizeOptions(IntPtr argCRtfOutputParams, IntPtr argPageSizeOptions, ref idrs_exception pargException);

		/// <summary>
		/// Adopts an existing handle. With isFromCreate left false, Destroy will not free it.
		/// </summary>
		internal WGRtfOutputParams(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		internal IntPtr Create(PageLayout evPageLayout)
		{
			idrs_exception lException = new idrs_exception();
			// Stays false until the create call succeeds, so a thrown error leaves no owned
			// pointer behind.
			m_isClassPointerFromCreate = false;

			m_classPointer = CRtfOutputParams_Create(evPageLayout, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}

		internal PageLayout GetPageLayout()
		{
			idrs_exception lException = new idrs_exception();

			// The layout is read from the native object on each call rather than cached on the
			// managed side.
			PageLayout resultGetPageLayout_ = CRtfOutputParams_GetPageLayout(m_classPointer, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			return resultGetPageLayout_;
		}

		internal CJpegCompressionOptions GetJpegCompressionOptions()
		{
			idrs_exception lException = new idrs_exception();

			IntPtr resultGetJpegCompressionOptions_ = CRtfOutputParams_GetJpegCompressionOptions(m_classPointer, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			// The wrapper is built before the null test. When IsNullObject returns 1, it is
			// disposed at once and null is returned, so callers see null rather than a wrapper
			// around a null native object. Any other return value keeps the wrapper.
			CJpegCompressionOptions result = new CJpegCompressionOptions(resultGetJpegCompressionOptions_, true);
			if (IsNullObject(resultGetJpegCompressionOptions_) == 1)
			{
				result.Dispose();
				return null;
			}
			return result;
		}

		internal void SetJpegCompressionOptions(CJpegCompressionOptions argJpegCompressionOptions)
		{
			idrs_exception lException = new idrs_exception();

			// Passing null sends a zero handle to the native setter. This method keeps no managed
			// reference to the options object.
			CRtfOutputParams_SetJpegCompressionOptions(m_classPointer, (argJpegCompressionOptions == null ? IntPtr.Zero : argJpegCompressionOptions.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal CPageSizeOptions GetPageSizeOptions()
		{
			idrs_exception lException = new idrs_exception();

			IntPtr resultGetPageSizeOptions_ = CRtfOutputParams_GetPageSizeOptions(m_classPointer, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			// Same null handling as the JPEG getter: a result of 1 from IsNullObject disposes the
			// new wrapper and returns null.
			CPageSizeOptions result = new CPageSizeOptions(resultGetPageSizeOptions_, true);
			if (IsNullObject(resultGetPageSizeOptions_) == 1)
			{
				result.Dispose();
				return null;
			}
			return result;
		}

		internal void SetPageSizeOptions(CPageSizeOptions argPageSizeOptions)
		{
			idrs_exception lException = new idrs_exception();

			// As with the JPEG setter, a null argument becomes a zero handle, and errors return
			// through lException.
			CRtfOutputParams_SetPageSizeOptions(m_classPointer, (argPageSizeOptions == null ? IntPtr.Zero : argPageSizeOptions.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		/// <summary>
		/// Sets no handle, so Create or SetPointer must run before any getter or setter.
		/// </summary>
		internal WGRtfOutputParams()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// Adopted handles are never freed here, and the zero check makes repeated disposal do
			// nothing.
			if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
			{
				idrs_exception lException = new idrs_exception();

				CRtfOutputParams_Destroy(m_classPointer, ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Reached only after the native destroy succeeds. On error the handle is kept and
				// the exception propagates.
				m_classPointer = IntPtr.Zero;
			}
		}

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		internal void SetPointer(IntPtr ptr)
		{
			// Installing a handle this way always clears ownership, so Destroy will not free it.
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
