/*
 * Wraps a native page object and passes access to its source, work and background images, its page
 * content, and its width, height and resolution to the idrs library through P/Invoke. A page is
 * created either from a CIDRS engine object or from an image, and each form uses its own native
 * create entry point. Every call passes a fresh idrs_exception by reference and throws a
 * CIDRSException when ErrorCode is nonzero. The image and content getters return new managed
 * wrappers or null, and the setters accept null and send a zero pointer. Destroy frees the native
 * page only when m_isClassPointerFromCreate marks it as owned.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    //-------------------------------------------------------------------------
    // Class: WGPage
    //
    //-------------------------------------------------------------------------
    internal class WGPage : WrapperGlue, IDisposable
    {

        /// <summary>
        /// Two create entry points back the two Create overloads: one from the engine handle and
        /// one from an image handle.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_Create(IntPtr argIDRS,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_Create2(IntPtr argImage,
        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPage_Destroy(IntPtr argCPage,
        ref idrs_exception pargException);
        /// <summary>
        /// Returns 1 when a native handle denotes a null object; every image and content getter
        /// uses it to return null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPage_SetSourceImage(IntPtr argCPage, 
        IntPtr argImage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_GetSourceImage(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CPage_GetWidth(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CPage_GetHeight(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CPage_GetResolution(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_GetPageContent(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPage_SetPageContent(IntPtr argCPage, 
        IntPtr argPageContent,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPage_SetWorkImage(IntPtr argCPage, 
        IntPtr argImage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_GetWorkImage(IntPtr argCPage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPage_SetBackgroundImage(IntPtr argCPage, 
        IntPtr argBackgroundImage,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPage_GetBackgroundImage(IntPtr argCPage,
        ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native page pointer; pass isFromCreate true only when this wrapper
        /// should free it in Destroy.
        /// </summary>
        internal WGPage(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIDRS)
        {
            idrs_exception exception = new idrs_exception();
            // The flag is cleared before the native create and set only after it succeeds, so a
            // failed create leaves Destroy with nothing to free.
            m_isClassPointerFromCreate = false;
            // A null engine object is sent as a zero pointer.
            m_classPointer = CPage_Create(argIDRS == null ? (IntPtr)0 : argIDRS.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal IntPtr Create(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // A null image is sent as a zero pointer; ownership is handled in the same way as in
            // the engine overload.
            m_classPointer = CPage_Create2(argImage == null ? (IntPtr)0 : argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void SetSourceImage(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            // A null image is sent as a zero pointer.
            CPage_SetSourceImage(m_classPointer, argImage == null ? (IntPtr)0 : argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CImage GetSourceImage()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = CPage_GetSourceImage(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Each call builds a new wrapper around the returned handle; when IsNullObject reports
            // 1, that wrapper is disposed and null is returned.
            CImage objResult = new CImage(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        /// <summary>
        /// The unsigned 32-bit value from native comes back unchanged, with no unit conversion
        /// here; height and resolution work the same way.
        /// </summary>
        internal UInt32 GetWidth()
        {
            idrs_exception exception = new idrs_exception();
            UInt32 result = CPage_GetWidth(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        internal UInt32 GetHeight()
        {
            idrs_exception exception = new idrs_exception();
            UInt32 result = CPage_GetHeight(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        internal UInt32 GetResolution()
        {
            idrs_exception exception = new idrs_exception();
            UInt32 result = CPage_GetResolution(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }
        internal CPageContent GetPageContent()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = CPage_GetPageContent(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // A fresh content wrapper is built on each call and disposed again when the native
            // handle is a null object, so callers see null.
            CPageContent objResult = new CPageContent(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetPageContent(CPageContent argPageContent)
        {
            idrs_exception exception = new idrs_exception();
            // Null content is sent as a zero pointer.
            CPage_SetPageContent(m_classPointer, argPageContent == null ? (IntPtr)0 : argPageContent.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        internal void SetWorkImage(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            // A null work image is sent as a zero pointer.
            CPage_SetWorkImage(m_classPointer, argImage == null ? (IntPtr)0 : argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CImage GetWorkImage()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = CPage_GetWorkImage(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Same pattern as the source image: a new wrapper on each call, and null for a null
            // native object.
            CImage objResult = new CImage(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetBackgroundImage(CImage argBackgroundImage)
        {
            idrs_exception exception = new idrs_exception();
            // A null background image is sent as a zero pointer.
            CPage_SetBackgroundImage(m_classPointer, argBackgroundImage == null ? (IntPtr)0 : argBackgroundImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CImage GetBackgroundImage()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = CPage_GetBackgroundImage(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // A new wrapper is built on each call; it is disposed and null returned when
            // IsNullObject reports 1.
            CImage objResult = new CImage(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        /// <summary>
        /// Sets up only the import resolver; a Create overload or SetPointer must supply the native
        /// pointer before any other call.
        /// </summary>
        internal WGPage()
        {
            SetDllImportResolver();

        }

        internal void Destroy()
        {
            // Borrowed or already released pointers return early; after Create and one Dispose the
            // pointer is zero, so a second Dispose stops here.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            idrs_exception exception = new idrs_exception();
            CPage_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The pointer is zeroed only after a successful native destroy; a reported error
            // throws and leaves it set.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Destroy runs before GC.SuppressFinalize, so an exception from the native destroy
        /// propagates and skips that call.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// A pointer attached this way is marked as not owned, so Destroy will not free it even if
        /// an earlier Create had set ownership.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
