/*
 * Wraps a native HTML output parameter object, which is created for a chosen PageLayout. After
 * creation it can be queried for that layout, and its JPEG compression options can be read or
 * replaced. Each native call reports failure through an idrs_exception, which is rethrown as
 * CIDRSException. The JPEG options getter returns a managed wrapper around the native pointer, or
 * null when the native side reports a null object. Destroy and Dispose free only pointers obtained
 * through Create.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGHtmlOutputParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CHtmlOutputParams_Create(
            PageLayout evPageLayout,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CHtmlOutputParams_Destroy(
            System.IntPtr argCHtmlOutputParams,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern PageLayout CHtmlOutputParams_GetPageLayout(
            System.IntPtr argCHtmlOutputParams,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CHtmlOutputParams_GetJpegCompressionOptions(
            System.IntPtr argCHtmlOutputParams,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CHtmlOutputParams_SetJpegCompressionOptions(
            System.IntPtr argCHtmlOutputParams,
            System.IntPtr argJpegCompressionOptions,
            ref idrs_exception pargException);

        internal WGHtmlOutputParams(System.IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(PageLayout evPageLayout)
        {
            idrs_exception Exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer =
                                CHtmlOutputParams_Create(
                                    evPageLayout,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // Ownership is recorded only after the error check, so a failed Create leaves nothing
            // for Destroy to release.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal PageLayout GetPageLayout()
        {
            idrs_exception Exception = new idrs_exception();

            PageLayout pResult =
                                CHtmlOutputParams_GetPageLayout(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            return pResult;
        }

        internal CJpegCompressionOptions GetJpegCompressionOptions()
        {
            idrs_exception Exception = new idrs_exception();

            IntPtr pResult =
                                CHtmlOutputParams_GetJpegCompressionOptions(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // A wrapper is built first, and then IsNullObject is asked about the raw pointer. When
            // it reports 1, that wrapper is disposed and null is returned, so callers of this
            // getter must handle null. Any other result, such as 0, keeps the wrapper.
            var ret = new CJpegCompressionOptions(pResult, true);
            if (IsNullObject(pResult) == 1)
            {
                ret.Dispose();
                return null;
            }

            return ret;
        }

        internal void SetJpegCompressionOptions(CJpegCompressionOptions argJpegCompressionOptions)
        {
            idrs_exception Exception = new idrs_exception();

            CHtmlOutputParams_SetJpegCompressionOptions(
                                                m_classPointer,
                                                (argJpegCompressionOptions == null ? IntPtr.Zero : argJpegCompressionOptions.GetPointer()),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        /// <summary>
        /// This constructor attaches no native object; Create or SetPointer supplies one.
        /// </summary>
        internal WGHtmlOutputParams()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed or already destroyed pointers are skipped, so a second Dispose performs no
            // native call.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            idrs_exception Exception = new idrs_exception();

            CHtmlOutputParams_Destroy(
                                                m_classPointer,
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The pointer is cleared only after a successful native destroy. If the destroy fails,
            // the pointer stays set and a later Destroy will try again.
            m_classPointer = IntPtr.Zero;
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
            // The pointer is marked as not owned, so Destroy leaves it for whoever created it.
            m_classPointer = ptr;

            m_isClassPointerFromCreate = false;
        }
    }
}
