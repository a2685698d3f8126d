/*
 * Wraps a native PDF load-options object behind P/Invoke calls into the "idrs" library, turning
 * bool flags into 1/0 ints and managed strings into native string wrappers. An instance either
 * builds its native object through Create, which marks it as owned, or holds a pointer passed to
 * the constructor or SetPointer. Every getter and setter passes the stored pointer and a fresh
 * idrs_exception to its native function, then throws CIDRSException when ErrorCode comes back
 * nonzero. Dispose calls Destroy, which frees the native object only when this instance owns it.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGImageLoadOptionsPdf : WrapperGlue, IDisposable
    {
		
        /// <summary>
        /// Apart from IsNullObject, these entry points report failure through the ref
        /// idrs_exception instead of a return value, so each wrapper below must check ErrorCode
        /// after the call before trusting any result.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CImageLoadOptionsPdf_Create(int bKeepAnnotations, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_Destroy(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CImageLoadOptionsPdf_GetKeepAnnotations(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetKeepAnnotations(IntPtr argCImageLoadOptionsPdf, int bKeepAnnotations, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CImageLoadOptionsPdf_GetOpenPassword(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetOpenPassword(IntPtr argCImageLoadOptionsPdf, IntPtr strPassword, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetCustomFontsPath(IntPtr argCImageLoadOptionsPdf, IntPtr strCustomFontsPath, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CImageLoadOptionsPdf_GetCustomFontsPath(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetAllowIncompleteRendering(IntPtr argCImageLoadOptionsPdf, int bAllowIncompleteRendering, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CImageLoadOptionsPdf_GetAllowIncompleteRendering(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetLoadPageContent(IntPtr argCImageLoadOptionsPdf, int bLoadPageContent, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CImageLoadOptionsPdf_GetLoadPageContent(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetAllowIncompleteTextLoading(IntPtr argCImageLoadOptionsPdf, int bAllowIncompleteTextLoading, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CImageLoadOptionsPdf_GetAllowIncompleteTextLoading(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern uint CImageLoadOptionsPdf_GetLoadingResolution(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetLoadingResolution(IntPtr argCImageLoadOptionsPdf, uint uiResolution, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern PdfInputBlackAndWhiteDetection CImageLoadOptionsPdf_GetBlackAndWhiteDetection(IntPtr argCImageLoadOptionsPdf, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CImageLoadOptionsPdf_SetBlackAndWhiteDetection(IntPtr argCImageLoadOptionsPdf, PdfInputBlackAndWhiteDetection evBlackAndWhiteDetection, ref idrs_exception pargException);
        /// <summary>
        /// Wraps an existing native pointer. Passing isFromCreate as true hands ownership to this
        /// instance so Destroy frees it; the default false leaves freeing to whoever produced the
        /// pointer.
        /// </summary>
        internal WGImageLoadOptionsPdf(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(bool bKeepAnnotations)
        {
            idrs_exception lException = new idrs_exception();
            // The ownership flag is cleared before the native call so that, if the call reports an
            // error and the method throws, the pointer stored on the next line is not treated as
            // owned and Destroy skips it.
            m_isClassPointerFromCreate = false;
            m_classPointer = CImageLoadOptionsPdf_Create(bKeepAnnotations ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            // Reached only when the native call succeeded, so only a valid created object is ever
            // marked for freeing.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal bool GetKeepAnnotations()
        {
            idrs_exception lException = new idrs_exception();
            int result = CImageLoadOptionsPdf_GetKeepAnnotations(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            // Any nonzero int counts as true, so a native value of 2 yields true just as 1 does.
            return result != 0;
        }
        internal void SetKeepAnnotations(bool bKeepAnnotations)
        {
            idrs_exception lException = new idrs_exception();
            // The native side takes an int flag, so true is sent as 1 and false as 0.
            CImageLoadOptionsPdf_SetKeepAnnotations(m_classPointer, bKeepAnnotations ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal String GetOpenPassword()
        {
            idrs_exception lException = new idrs_exception();
            IntPtr result = CImageLoadOptionsPdf_GetOpenPassword(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            // The returned native string is wrapped and copied into a managed string by GetBuffer
            // before the using block disposes the wrapper.
            using (var resultPtr = new WGidrs_string(result, true))
            {
                return resultPtr.GetBuffer();
            }
        }
        internal void SetOpenPassword(String strPassword)
        {
            idrs_exception lException = new idrs_exception();
            // The managed string is converted into a native wrapper whose pointer stays usable
            // only until this using block ends, which is right after the call and its error check.
            using (var strPasswordPtr = new WGidrs_string(strPassword))
            {
                CImageLoadOptionsPdf_SetOpenPassword(m_classPointer, strPasswordPtr.GetPointer(), ref lException);
                if (lException.ErrorCode != 0)
                    throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// Same conversion pattern as SetOpenPassword: the wrapper is disposed once the native call
        /// returns or throws.
        /// </summary>
        internal void SetCustomFontsPath(String strCustomFontsPath)
        {
            idrs_exception lException = new idrs_exception();
            using (var strCustomFontsPathPtr = new WGidrs_string(strCustomFontsPath))
            {
                CImageLoadOptionsPdf_SetCustomFontsPath(m_classPointer, strCustomFontsPathPtr.GetPointer(), ref lException);
                if (lException.ErrorCode != 0)
                    throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// Mirrors GetOpenPassword: the native string is copied into a managed string before its
        /// wrapper is disposed.
        /// </summary>
        internal String GetCustomFontsPath()
        {
            idrs_exception lException = new idrs_exception();
            IntPtr result = CImageLoadOptionsPdf_GetCustomFontsPath(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            using (var resultPtr = new WGidrs_string(result, true))
            {
                return resultPtr.GetBuffer();
            }
        }
        internal void SetAllowIncompleteRendering(bool bAllowIncompleteRendering)
        {
            idrs_exception lException = new idrs_exception();
            CImageLoadOptionsPdf_SetAllowIncompleteRendering(m_classPointer, bAllowIncompleteRendering ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal bool GetAllowIncompleteRendering()
        {
            idrs_exception lException = new idrs_exception();
            int result = CImageLoadOptionsPdf_GetAllowIncompleteRendering(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            return result != 0;
        }
        internal void SetLoadPageContent(bool bLoadPageContent)
        {
            idrs_exception lException = new idrs_exception();
            CImageLoadOptionsPdf_SetLoadPageContent(m_classPointer, bLoadPageContent ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal bool GetLoadPageContent()
        {
            idrs_exception lException = new idrs_exception();
            int result = CImageLoadOptionsPdf_GetLoadPageContent(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            return result != 0;
        }
        internal void SetAllowIncompleteTextLoading(bool bAllowIncompleteTextLoading)
        {
            idrs_exception lException = new idrs_exception();
            CImageLoadOptionsPdf_SetAllowIncompleteTextLoading(m_classPointer, bAllowIncompleteTextLoading ? 1 : 0, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        internal bool GetAllowIncompleteTextLoading()
        {
            idrs_exception lException = new idrs_exception();
            int result = CImageLoadOptionsPdf_GetAllowIncompleteTextLoading(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            return result != 0;
        }
        /// <summary>
        /// The resolution is returned as the raw unsigned value read from the native object, with
        /// no conversion or range check here.
        /// </summary>
        internal uint GetLoadingResolution()
        {
            idrs_exception lException = new idrs_exception();
            uint result = CImageLoadOptionsPdf_GetLoadingResolution(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            return result;
        }
        /// <summary>
        /// Any uint, including 0, is forwarded unchanged; whether a value is accepted is decided
        /// only by the native call and its ErrorCode.
        /// </summary>
        internal void SetLoadingResolution(uint uiResolution)
        {
            idrs_exception lException = new idrs_exception();
            CImageLoadOptionsPdf_SetLoadingResolution(m_classPointer, uiResolution, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        /// <summary>
        /// The enum is marshalled directly as its underlying integer value, so no mapping is done
        /// on the managed side.
        /// </summary>
        internal PdfInputBlackAndWhiteDetection GetBlackAndWhiteDetection()
        {
            idrs_exception lException = new idrs_exception();
            PdfInputBlackAndWhiteDetection result = CImageLoadOptionsPdf_GetBlackAndWhiteDetection(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            return result;
        }
        internal void SetBlackAndWhiteDetection(PdfInputBlackAndWhiteDetection evBlackAndWhiteDetection)
        {
            idrs_exception lException = new idrs_exception();
            CImageLoadOptionsPdf_SetBlackAndWhiteDetection(m_classPointer, evBlackAndWhiteDetection, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
        }
        /// <summary>
        /// Leaves the pointer and ownership flag as the base class initializes them, so Create or
        /// SetPointer must be called before any getter or setter.
        /// </summary>
        internal WGImageLoadOptionsPdf()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
			// Borrowed pointers, and objects already freed, are left alone, so Destroy frees only
			// objects this instance created itself.
			if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
				return;
			idrs_exception lException = new idrs_exception();
			
            CImageLoadOptionsPdf_Destroy(m_classPointer, ref lException);
            if (lException.ErrorCode != 0)
                throw new CIDRSException(lException);
            // Zeroing the pointer turns a second Destroy or Dispose into a no-op; if the native
            // destroy reports an error, the method throws before this line and the pointer stays
            // owned.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
			Destroy();
			// Finalization is suppressed after the native object has been released.
			GC.SuppressFinalize(this);
        }
        //Internal utility functions
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// The adopted pointer is never treated as owned. Any pointer held before is overwritten
        /// without a Destroy call, so a caller that owned it must destroy it first.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
           m_classPointer = ptr;
           m_isClassPointerFromCreate = false;
        }
    }
}
