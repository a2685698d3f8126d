/*
 * Wraps native ODT output parameters, whose page layout is chosen at creation, and passes access
 * to their JPEG compression and page size options to the idrs library through P/Invoke. Each call
 * passes a fresh idrs_exception by reference and raises a CIDRSException on a nonzero ErrorCode.
 * The option getters return new managed wrappers, or null when the native side reports a null
 * object, and the setters map a null argument to a zero pointer. Destroy frees the native object
 * only when m_isClassPointerFromCreate records that this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    //-------------------------------------------------------------------------
    // Class: WGOdtOutputParams
    //
    //-------------------------------------------------------------------------
    internal class WGOdtOutputParams : WrapperGlue, IDisposable
    {

        /// <summary>
        /// The only create entry point takes the page layout, and no layout setter is declared
        /// here, so the layout is only read after creation.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COdtOutputParams_Create(PageLayout evPageLayout,
        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COdtOutputParams_Destroy(IntPtr argCOdtOutputParams,
        ref idrs_exception pargException);
        /// <summary>
        /// Returns 1 when a native handle denotes a null object; both option getters use it to
        /// return null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern PageLayout COdtOutputParams_GetPageLayout(IntPtr argCOdtOutputParams,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COdtOutputParams_GetJpegCompressionOptions(IntPtr argCOdtOutputParams,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COdtOutputParams_SetJpegCompressionOptions(IntPtr argCOdtOutputParams, 
        IntPtr argJpegCompressionOptions,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COdtOutputParams_GetPageSizeOptions(IntPtr argCOdtOutputParams,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COdtOutputParams_SetPageSizeOptions(IntPtr argCOdtOutputParams, 
        IntPtr argPageSizeOptions,
        ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native pointer; pass isFromCreate true only if this wrapper should
        /// free it in Destroy.
        /// </summary>
        internal WGOdtOutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(PageLayout evPageLayout)
        {
            idrs_exception exception = new idrs_exception();
            // The flag stays false until the native create succeeds, so a failed create leaves
            // nothing for Destroy to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = COdtOutputParams_Create(evPageLayout, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal PageLayout GetPageLayout()
        {
            idrs_exception exception = new idrs_exception();
            PageLayout result = COdtOutputParams_GetPageLayout(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }
        internal CJpegCompressionOptions GetJpegCompressionOptions()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = COdtOutputParams_GetJpegCompressionOptions(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Each call builds a new wrapper, so two calls give two distinct managed objects; the
            // wrapper is disposed and null returned when IsNullObject reports 1.
            CJpegCompressionOptions objResult = new CJpegCompressionOptions(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetJpegCompressionOptions(CJpegCompressionOptions argJpegCompressionOptions)
        {
            idrs_exception exception = new idrs_exception();
            // A null options object is sent as a zero pointer.
            COdtOutputParams_SetJpegCompressionOptions(m_classPointer, argJpegCompressionOptions == null ? (IntPtr)0 : argJpegCompressionOptions.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CPageSizeOptions GetPageSizeOptions()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = COdtOutputParams_GetPageSizeOptions(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Same pattern as the JPEG getter: a fresh wrapper on each call, and null when the
            // native handle is a null object.
            CPageSizeOptions objResult = new CPageSizeOptions(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetPageSizeOptions(CPageSizeOptions argPageSizeOptions)
        {
            idrs_exception exception = new idrs_exception();
            // A null options object is sent as a zero pointer.
            COdtOutputParams_SetPageSizeOptions(m_classPointer, argPageSizeOptions == null ? (IntPtr)0 : argPageSizeOptions.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /// <summary>
        /// Sets up only the import resolver; Create or SetPointer must supply the native pointer
        /// before other calls.
        /// </summary>
        internal WGOdtOutputParams()
        {
            SetDllImportResolver();

        }

        internal void Destroy()
        {
            // Borrowed or already released pointers return early, so after Create and one Dispose
            // a second Dispose does nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            idrs_exception exception = new idrs_exception();
            COdtOutputParams_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The pointer is zeroed only after success; if the native destroy reports an error,
            // the exception leaves it in place.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // Destroy runs first, so an exception from it skips GC.SuppressFinalize.
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// A pointer attached this way is not owned, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
