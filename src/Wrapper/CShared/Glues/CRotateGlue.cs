/*
 * Wraps one native rotation object and forwards rotation and orientation-correction requests for
 * either an image or a page. Rotate has three forms: an angle on an image, an angle plus a
 * background colour on an image, and an angle on a page. CorrectOrientation takes an image or a
 * page together with a PageOrientation value. Each call sends the inherited handle and the
 * target's handle to the matching native function, then raises CIDRSException if the filled error
 * record carries a nonzero code. Create or the pointer constructor must set the handle first, and
 * Destroy frees it only when this wrapper created it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGRotate : WrapperGlue, IDisposable
	{
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CRotate_Create(IntPtr argIDRS, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_Destroy(IntPtr argCRotate, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_Rotate(IntPtr argCRotate, IntPtr argImage, double dAngle, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_Rotate2(IntPtr argCRotate, IntPtr argImage, double dAngle, ref IDRS_COLOR stBackgroundColor, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_Rotate3(IntPtr argCRotate, IntPtr argPage, double dAngle, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_CorrectOrientation(IntPtr argCRotate, IntPtr argImage, PageOrientation evPageOrientation, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CRotate_CorrectOrientation2(IntPtr argCRotate, IntPtr argPage, PageOrientation evPageOrientation, ref idrs_exception pargException);

		/// <summary>
		/// Adopts a handle made elsewhere. Unless isFromCreate is true, this wrapper never frees
		/// it.
		/// </summary>
		internal WGRotate(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		internal IntPtr Create(CIDRS argIDRS)
		{
			idrs_exception lException = new idrs_exception();
			// Ownership stays false across the native call, so a thrown creation error leaves
			// Destroy with nothing to free.
			m_isClassPointerFromCreate = false;

			m_classPointer = CRotate_Create((argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}

		internal void Rotate(CImage argImage, double dAngle)
		{
			idrs_exception lException = new idrs_exception();

			// dAngle crosses as a double with no managed normalisation, so the native side sees
			// exactly the value passed.
			CRotate_Rotate(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), dAngle, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void Rotate(CImage argImage, double dAngle, CIDRSColor stBackgroundColor)
		{
			idrs_exception lException = new idrs_exception();
			// The managed colour is copied into a native-layout IDRS_COLOR. Although it is passed
			// by reference, nothing is copied back, so this call never changes the caller's colour
			// object.
			IDRS_COLOR lstBackgroundColor = new IDRS_COLOR(stBackgroundColor);

			CRotate_Rotate2(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), dAngle, ref lstBackgroundColor, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void Rotate(CPage argPage, double dAngle)
		{
			idrs_exception lException = new idrs_exception();

			// A page handle rather than an image handle goes to the third native rotate variant. A
			// null page is sent as zero.
			CRotate_Rotate3(m_classPointer, (argPage == null ? IntPtr.Zero : argPage.GetPointer()), dAngle, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void CorrectOrientation(CImage argImage, PageOrientation evPageOrientation)
		{
			idrs_exception lException = new idrs_exception();

			CRotate_CorrectOrientation(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), evPageOrientation, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void CorrectOrientation(CPage argPage, PageOrientation evPageOrientation)
		{
			idrs_exception lException = new idrs_exception();

			// Same correction as the image overload, but routed to the page variant, so the native
			// call receives the page's own handle.
			CRotate_CorrectOrientation2(m_classPointer, (argPage == null ? IntPtr.Zero : argPage.GetPointer()), evPageOrientation, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		/// <summary>
		/// Sets no handle, so Create or SetPointer has to come before any rotation call.
		/// </summary>
		internal WGRotate()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// Skips adopted or already-cleared handles, so repeated Dispose calls after a
			// successful one do nothing.
			if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
			{
				idrs_exception lException = new idrs_exception();

				CRotate_Destroy(m_classPointer, ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Cleared only on success. If the native destroy reports an error, the handle
				// stays set and the exception propagates.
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
			// Ownership is dropped whenever a handle is installed this way.
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
