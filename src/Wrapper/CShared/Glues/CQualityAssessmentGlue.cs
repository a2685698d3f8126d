/*
 * Wraps one native quality-assessment object and forwards estimation calls to it. Create or the
 * pointer constructor fills the inherited handle and ownership flag, and every other method reads
 * them, so one of the two must run before any estimate call. Each estimate passes that handle and
 * an image handle to a native function. It throws CIDRSException when the filled error record has
 * a nonzero code and otherwise returns the unsigned result. Destroy, reached through Dispose,
 * frees the native object only when this wrapper created it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGQualityAssessment : WrapperGlue, IDisposable
	{
		/// <summary>
		/// Every entry point below binds to the native library "idrs" with the cdecl convention.
		/// Each one fills the idrs_exception passed by reference, and a nonzero ErrorCode there is
		/// what the managed methods rethrow.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CQualityAssessment_Create(IntPtr argIdrs, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CQualityAssessment_Destroy(IntPtr argCQualityAssessment, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 CQualityAssessment_EstimateOcrQuality(IntPtr argCQualityAssessment, IntPtr argImage, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 CQualityAssessment_EstimateOcrQuality2(IntPtr argCQualityAssessment, IntPtr argImage, ref PerspectiveCorners pcPerspectiveCorners, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 CQualityAssessment_EstimateResolution(IntPtr argCQualityAssessment, IntPtr argImage, ref idrs_exception pargException);

		/// <summary>
		/// Adopts an existing handle. With the default isFromCreate of false, Destroy leaves the
		/// native object alive.
		/// </summary>
		internal WGQualityAssessment(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		internal IntPtr Create(CIDRS argIdrs)
		{
			idrs_exception lException = new idrs_exception();
			// Cleared before the native call so that, if creation fails and the method throws,
			// Destroy will not free the pointer stored on the next line.
			m_isClassPointerFromCreate = false;

			m_classPointer = CQualityAssessment_Create((argIdrs == null ? IntPtr.Zero : argIdrs.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}

		internal UInt32 EstimateOcrQuality(CImage argImage)
		{
			idrs_exception lException = new idrs_exception();

			// A null image is not rejected here. It goes across as a zero pointer, and any
			// complaint comes back through lException.
			UInt32 resultEstimateOcrQuality_ = CQualityAssessment_EstimateOcrQuality(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			return resultEstimateOcrQuality_;
		}

		internal UInt32 EstimateOcrQuality(CImage argImage, CPerspectiveCorners pcPerspectiveCorners)
		{
			idrs_exception lException = new idrs_exception();
			// The managed corners are copied into a native-layout struct passed by reference, so
			// the native call can write into it.
			PerspectiveCorners lpcPerspectiveCorners = new PerspectiveCorners(pcPerspectiveCorners);

			UInt32 resultEstimateOcrQuality_ = CQualityAssessment_EstimateOcrQuality2(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), ref lpcPerspectiveCorners, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			// Results reach the caller's corners object only after a successful call. When an
			// error is thrown, the caller's corners stay as they were.
			pcPerspectiveCorners.Update(lpcPerspectiveCorners);

			return resultEstimateOcrQuality_;
		}

		internal UInt32 EstimateResolution(CImage argImage)
		{
			idrs_exception lException = new idrs_exception();

			UInt32 resultEstimateResolution_ = CQualityAssessment_EstimateResolution(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			return resultEstimateResolution_;
		}

		internal WGQualityAssessment()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// Handles adopted through the constructor or SetPointer are never freed here. The zero
			// check makes a second Dispose after a successful one do nothing.
			if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
			{
				idrs_exception lException = new idrs_exception();

				CQualityAssessment_Destroy(m_classPointer, ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Zeroed only after the native destroy succeeds. On error the handle is kept and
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
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
