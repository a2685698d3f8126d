/*
 * Wraps a native deskew object from the idrs library, exposing skew detection, deskewing and skew
 * correction for either a CImage or a CPage, plus a dimension-adjust setting. Each image overload
 * calls the native function without a suffix and each page overload the one ending in 2; all pass
 * the handle in m_classPointer and a fresh idrs_exception, throwing CIDRSException on a nonzero
 * ErrorCode. Native SkewInfo structs come back wrapped in CSkewInfo, while CorrectSkewAngle copies
 * a CSkewInfo into a struct and back. Destroy releases the handle only when
 * m_isClassPointerFromCreate marks it as owned.
 */
namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;
	using System.Security;
	
	internal class WGDeskew
		: WrapperGlue, System.IDisposable
    {
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDeskew_Create(IntPtr argIDRS, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDeskew_Destroy(IntPtr argCDeskew, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern SkewInfo CDeskew_DetectSkewAngle(IntPtr argCDeskew, IntPtr argImage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern SkewInfo CDeskew_DetectSkewAngle2(IntPtr argCDeskew, IntPtr argPage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern SkewInfo CDeskew_Deskew(IntPtr argCDeskew, IntPtr argImage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern SkewInfo CDeskew_Deskew2(IntPtr argCDeskew, IntPtr argPage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDeskew_CorrectSkewAngle(IntPtr argCDeskew, IntPtr argImage, ref SkewInfo stSkewInfo, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDeskew_CorrectSkewAngle2(IntPtr argCDeskew, IntPtr argPage, ref SkewInfo stSkewInfo, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDeskew_SetDimensionAdjust(IntPtr argCDeskew, DimensionAdjust evDimensionAdjust, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern DimensionAdjust CDeskew_GetDimensionAdjust(IntPtr argCDeskew, ref idrs_exception pargException);
		
		/// <summary>
		/// Adopts an existing handle; with isFromCreate left false, Destroy will not release it.
		/// </summary>
		internal WGDeskew(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		
		internal IntPtr Create(CIDRS argIDRS)
		{
            idrs_exception evException;
            evException = new idrs_exception();

			// Cleared first so a pointer stored from a failed create is never passed to
			// CDeskew_Destroy.
			m_isClassPointerFromCreate = false;

            m_classPointer = CDeskew_Create(((argIDRS == null) ? IntPtr.Zero : argIDRS.GetPointer()), ref evException);
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

			// Ownership is claimed only once the error check has passed.
			m_isClassPointerFromCreate = true;

            return m_classPointer;
		}
		
		internal CSkewInfo DetectSkewAngle(CImage argImage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            SkewInfo ret;
            // The SkewInfo struct comes back by value and is wrapped in a new CSkewInfo only after
            // the error check, so a failed call never yields a result object; a null image is sent
            // as IntPtr.Zero.
            ret = CDeskew_DetectSkewAngle(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return new CSkewInfo(ret);
		}
		
		internal CSkewInfo DetectSkewAngle(CPage argPage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            SkewInfo ret;
            // Same as the image overload, but through the page entry point
            // CDeskew_DetectSkewAngle2.
            ret = CDeskew_DetectSkewAngle2(m_classPointer, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return new CSkewInfo(ret);
		}
		
		internal CSkewInfo Deskew(CImage argImage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            SkewInfo ret;
            // Returns the native SkewInfo wrapped in a fresh CSkewInfo; no state of this wrapper
            // changes.
            ret = CDeskew_Deskew(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return new CSkewInfo(ret);
		}
		
		internal CSkewInfo Deskew(CPage argPage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            SkewInfo ret;
            ret = CDeskew_Deskew2(m_classPointer, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return new CSkewInfo(ret);
		}
		
		internal void CorrectSkewAngle(CImage argImage, CSkewInfo stSkewInfo)
		{
            idrs_exception evException;
            evException = new idrs_exception();

			SkewInfo stSkewInfo_temp;
			// The managed CSkewInfo is copied into a SkewInfo struct so it can be passed by
			// reference, and native code may change it in place.
			stSkewInfo_temp = new SkewInfo(stSkewInfo);

            CDeskew_CorrectSkewAngle(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer()), ref stSkewInfo_temp, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            // Copies the struct back into the caller's CSkewInfo only after a successful call, so
            // on error the caller's object keeps its old values.
            stSkewInfo.Update(stSkewInfo_temp);
		}
		
		internal void CorrectSkewAngle(CPage argPage, CSkewInfo stSkewInfo)
		{
            idrs_exception evException;
            evException = new idrs_exception();

			SkewInfo stSkewInfo_temp;
			stSkewInfo_temp = new SkewInfo(stSkewInfo);

            // Page variant with the same copy-in, copy-back sequence through
            // CDeskew_CorrectSkewAngle2.
            CDeskew_CorrectSkewAngle2(m_classPointer, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), ref stSkewInfo_temp, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            stSkewInfo.Update(stSkewInfo_temp);
		}
		
		internal void SetDimensionAdjust(DimensionAdjust evDimensionAdjust)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // The enum value is passed through unchanged; any rejection of it comes back through
            // ErrorCode.
            CDeskew_SetDimensionAdjust(m_classPointer, evDimensionAdjust, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal DimensionAdjust GetDimensionAdjust()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            DimensionAdjust ret;
            ret = CDeskew_GetDimensionAdjust(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return ret;
		}

		/// <summary>
		/// Sets no handle; Create or SetPointer must run before the other methods are used.
		/// </summary>
		internal WGDeskew()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
            // Skips borrowed or already cleared handles, so a repeat call after a successful
            // Destroy does nothing.
            if ( ! m_isClassPointerFromCreate)
                return;
            if (m_classPointer == IntPtr.Zero)
                return;

            idrs_exception evException;
            evException = new idrs_exception();

            CDeskew_Destroy(m_classPointer, ref evException);
            // Thrown before m_classPointer is cleared, leaving the handle in place after a failed
            // release.
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
			m_classPointer = IntPtr.Zero;
		}

		public void Dispose()
		{
			Destroy();

			// Reached only when Destroy returned without throwing.
			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
			// The adopted handle is treated as borrowed; the handle held before is not released.
			m_isClassPointerFromCreate = false;
        }
	}
}
