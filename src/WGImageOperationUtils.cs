/*
 * Wraps a native image-utility object and passes a target image, a polygon or rectangle, and a
 * source image or page to four native extraction entry points, one for each ExtractArea overload.
 * Create builds the native object from a CIDRS pointer and marks it owned, and Destroy frees only
 * owned objects. Each overload turns null managed arguments into IntPtr.Zero and throws
 * CIDRSException on a nonzero ErrorCode. The rectangle overloads copy the rectangle into an
 * IDRS_RECT, pass it by reference and write it back afterwards.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGImageOperationUtils : WrapperGlue, IDisposable
    {
		
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CImageOperationUtils_Create(IntPtr argIdrs, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageOperationUtils_Destroy(IntPtr argCImageOperationUtils, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageOperationUtils_ExtractArea(IntPtr argCImageOperationUtils, IntPtr argImageTarget, IntPtr argPolygon, IntPtr argImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageOperationUtils_ExtractArea2(IntPtr argCImageOperationUtils, IntPtr argImageTarget, IntPtr argPolygon, IntPtr argPage, int bExtractFromBlackAndWhiteImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageOperationUtils_ExtractArea3(IntPtr argCImageOperationUtils, IntPtr argImageTarget, ref IDRS_RECT rc, IntPtr argImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageOperationUtils_ExtractArea4(IntPtr argCImageOperationUtils, IntPtr argImageTarget, ref IDRS_RECT rc, IntPtr argPage, int bExtractFromBlackAndWhiteImage, ref idrs_exception pargException);
        internal WGImageOperationUtils(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIdrs)
        {
            idrs_exception lException = new idrs_exception();
            // The flag is cleared first so that a failed native create leaves the stored pointer
            // unowned and Destroy ignores it.
            m_isClassPointerFromCreate = false;
            // A null CIDRS is passed to the native create as IntPtr.Zero; no check is made on the
            // managed side.
            m_classPointer = CImageOperationUtils_Create(argIdrs == null ? IntPtr.Zero : argIdrs.GetPointer(), ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal void ExtractArea(CImage argImageTarget, CPolygon argPolygon, CImage argImage)
        {
            idrs_exception lException = new idrs_exception();
            CImageOperationUtils_ExtractArea(m_classPointer, argImageTarget == null ? IntPtr.Zero : argImageTarget.GetPointer(), argPolygon == null ? IntPtr.Zero : argPolygon.GetPointer(), argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal void ExtractArea(CImage argImageTarget, CPolygon argPolygon, CPage argPage, bool bExtractFromBlackAndWhiteImage)
        {
            idrs_exception lException = new idrs_exception();
            // The page overload also sends the black-and-white choice as an int flag, 1 for true
            // and 0 for false.
            CImageOperationUtils_ExtractArea2(m_classPointer, argImageTarget == null ? IntPtr.Zero : argImageTarget.GetPointer(), argPolygon == null ? IntPtr.Zero : argPolygon.GetPointer(), argPage == null ? IntPtr.Zero : argPage.GetPointer(), bExtractFromBlackAndWhiteImage ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal void ExtractArea(CImage argImageTarget, CIDRSRect rc, CImage argImage)
        {
            idrs_exception lException = new idrs_exception();
            // The managed rectangle is copied into a blittable IDRS_RECT so it can be passed by
            // reference to native code.
            IDRS_RECT tmprc = new IDRS_RECT(rc);
            CImageOperationUtils_ExtractArea3(m_classPointer, argImageTarget == null ? IntPtr.Zero : argImageTarget.GetPointer(), ref tmprc, argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            // Copies back whatever the native call left in the struct; this runs only on success,
            // so on error rc keeps its earlier values.
            rc.Update(tmprc);
        }
        internal void ExtractArea(CImage argImageTarget, CIDRSRect rc, CPage argPage, bool bExtractFromBlackAndWhiteImage)
        {
            idrs_exception lException = new idrs_exception();
            // Same copy-in and copy-back pattern as the image overload, with the page and flag
            // forwarded as in ExtractArea2.
            IDRS_RECT tmprc = new IDRS_RECT(rc);
            CImageOperationUtils_ExtractArea4(m_classPointer, argImageTarget == null ? IntPtr.Zero : argImageTarget.GetPointer(), ref tmprc, argPage == null ? IntPtr.Zero : argPage.GetPointer(), bExtractFromBlackAndWhiteImage ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            rc.Update(tmprc);
        }
        internal WGImageOperationUtils()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
			// Freeing happens only for objects this instance created; Destroy then zeroes the
			// pointer so a repeated Dispose does nothing.
			if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
				return;
			idrs_exception lException = new idrs_exception();
			
            CImageOperationUtils_Destroy(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
			Destroy();
			GC.SuppressFinalize(this);
        }
        //Internal utility functions
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// The adopted pointer is marked as not owned, and any pointer held before is overwritten
        /// without being freed.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
           m_classPointer = ptr;
           m_isClassPointerFromCreate = false;
        }
    }
}
