/*
 * Wraps one native resize object and forwards three ways of rescaling an image to it: by
 * percentage, to an explicit width and height, or to a target resolution. Create or the pointer
 * constructor sets the inherited handle and ownership flag that the resize calls and Destroy rely
 * on. Each resize returns nothing to the caller. A nonzero code in the filled error record becomes
 * a CIDRSException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGResize : WrapperGlue, IDisposable
	{
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CResize_Create(IntPtr argIDRS, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CResize_Destroy(IntPtr argCResize, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CResize_Resize(IntPtr argCResize, IntPtr argImage, UInt32 uiPercentage, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CResize_Resize2(IntPtr argCResize, IntPtr argImage, UInt32 uiNewWidth, UInt32 uiNewHeight, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CResize_ResizeToResolution(IntPtr argCResize, IntPtr argImage, UInt32 uiTargetResolution, ref idrs_exception pargException);

		/// <summary>
		/// isFromCreate decides whether Destroy later frees the adopted handle. The default of
		/// false leaves that to whoever produced it.
		/// </summary>
		internal WGResize(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		internal IntPtr Create(CIDRS argIDRS)
		{
			idrs_exception lException = new idrs_exception();
			// Kept false until the native create succeeds, so a failed create never leaves this
			// wrapper owning the pointer it stores.
			m_isClassPointerFromCreate = false;

			m_classPointer = CResize_Create((argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer()), ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}

		internal void Resize(CImage argImage, UInt32 uiPercentage)
		{
			idrs_exception lException = new idrs_exception();

			// No managed range check is made on uiPercentage, so values such as zero reach the
			// native call as given. Any rejection comes back through lException.
			CResize_Resize(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), uiPercentage, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void Resize(CImage argImage, UInt32 uiNewWidth, UInt32 uiNewHeight)
		{
			idrs_exception lException = new idrs_exception();

			// Width and height cross as two separate unsigned values, again without any managed
			// check.
			CResize_Resize2(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), uiNewWidth, uiNewHeight, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal void ResizeToResolution(CImage argImage, UInt32 uiTargetResolution)
		{
			idrs_exception lException = new idrs_exception();

			// uiTargetResolution is forwarded unchanged. A null image is sent as a zero pointer
			// rather than rejected here.
			CResize_ResizeToResolution(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()), uiTargetResolution, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		/// <summary>
		/// Sets no handle, so Create or SetPointer must run before any resize call.
		/// </summary>
		internal WGResize()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// Only owned, nonzero handles are freed, which lets Dispose run more than once.
			if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
			{
				idrs_exception lException = new idrs_exception();

				CResize_Destroy(m_classPointer, ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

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
			// Replacing the handle always drops ownership, so a pointer installed this way is
			// never freed by Destroy.
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
