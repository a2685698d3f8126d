/*
 * Wraps a native image-placement object used in PDF page zones, holding its native handle and an
 * ownership flag and turning each operation into a P/Invoke call into the idrs library. Either
 * Create overload makes a native object and marks it owned. The pointer constructor or SetPointer
 * instead adopts an existing handle, which is not owned unless isFromCreate is true. Setters pass
 * image handles down, getters wrap returned handles in new CImage objects or return null, and a
 * nonzero native error code raises CIDRSException. Destroy, reached through Dispose, frees the
 * native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices; // DllImport

#pragma warning disable CS8632 // nullable warning
#pragma warning disable CS1591 // no comments warning

namespace IDRSNET
{
    /// <summary>
    ///   <para>Represents an external image placed inside a PDF page.</para>
    /// </summary>
    /// <include file='Pdfenh_CPageZoneGraphicExternalImage.xml' path='Class[@name="CPageZoneGraphicExternalImage"]/TypeTags/*' />
    internal class WGPageZoneGraphicExternalImage : WrapperGlue, IDisposable
    {
        //Class Import Create Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneGraphicExternalImage_Create(nint argImage, ref idrs_exception pargException);
        //Overloads
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneGraphicExternalImage_Create2(nint argImage, nint argImageTransparencyMask, ref idrs_exception pargException);

        //Class Import Destroy Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneGraphicExternalImage_Destroy(nint argCPageZoneGraphicExternalImage, ref idrs_exception pargException);
        /// <summary>
        /// Reports whether a native object pointer denotes a null object; the getters treat a
        /// return of 1 as null and any other value as a real object.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(nint argCObjPtr);

        //Set/Get Method Declarations
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneGraphicExternalImage_SetImage(nint argCPageZoneGraphicExternalImage, nint argImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneGraphicExternalImage_SetTransparencyMask(nint argCPageZoneGraphicExternalImage, nint argImageTransparencyMask, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneGraphicExternalImage_GetImage(nint argCPageZoneGraphicExternalImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneGraphicExternalImage_GetTransparencyMask(nint argCPageZoneGraphicExternalImage, ref idrs_exception pargException);

        //CLASS CONSTRUCTOR
        internal WGPageZoneGraphicExternalImage(nint ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // With the default isFromCreate of false, Destroy will not free this handle, so
            // whoever supplied it keeps ownership.
            m_isClassPointerFromCreate = isFromCreate;
        }

        
        //Create Class
        internal nint Create(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            // Cleared before the native call so that, if creation reports an error and throws,
            // Destroy does not try to free whatever pointer came back.
            m_isClassPointerFromCreate = false;
            // A null image is passed to the native side as IntPtr.Zero rather than throwing.
            m_classPointer = CPageZoneGraphicExternalImage_Create((argImage == null) ? IntPtr.Zero : argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Reached only on success, so the wrapper now owns the new object and Destroy will
            // free it.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        //Overloads
        internal nint Create(CImage argImage, CImage argImageTransparencyMask)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Same as the one-image overload, with the optional transparency mask also mapped from
            // null to IntPtr.Zero.
            m_classPointer = CPageZoneGraphicExternalImage_Create2((argImage == null) ? IntPtr.Zero : argImage.GetPointer(), (argImageTransparencyMask == null) ? IntPtr.Zero : argImageTransparencyMask.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        //Setting class properties

        /// <summary>
        ///   <para>Specifies the image data to be placed by the object.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneGraphicExternalImage.xml' path='Class[@name="CPageZoneGraphicExternalImage"]/SetImage/TypeTags/*' />
        internal void SetImage(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            CPageZoneGraphicExternalImage_SetImage(m_classPointer, (argImage == null) ? IntPtr.Zero : argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Specifies a binary transparency mask for the image.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneGraphicExternalImage.xml' path='Class[@name="CPageZoneGraphicExternalImage"]/SetTransparencyMask/TypeTags/*' />
        internal void SetTransparencyMask(CImage argImageTransparencyMask)
        {
            idrs_exception exception = new idrs_exception();
            // As with SetImage, a null mask is sent as IntPtr.Zero.
            CPageZoneGraphicExternalImage_SetTransparencyMask(m_classPointer, (argImageTransparencyMask == null) ? IntPtr.Zero : argImageTransparencyMask.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        
        
        //Getting class properties

        /// <summary>
        ///   <para>Returns the image data to be placed by the object, or null if not specified.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneGraphicExternalImage.xml' path='Class[@name="CPageZoneGraphicExternalImage"]/GetImage/TypeTags/*' />
        internal CImage? GetImage()
        {
            idrs_exception exception = new idrs_exception();
            nint returnValue = CPageZoneGraphicExternalImage_GetImage(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // The returned handle is wrapped before the null test, so a null result still builds a
            // CImage that has to be disposed below.
            CImage returnObject = new CImage(returnValue, true);
            // For example, when IsNullObject returns 1, the wrapper just built is disposed and the
            // caller gets null; any other value returns the wrapper.
            if (IsNullObject(returnValue) == 1)
            {
                returnObject.Dispose();
                return null;
            }
            return returnObject;
        }
        
        /// <summary>
        ///   <para>Returns the binary transparency mask for the image, or null if not specified.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneGraphicExternalImage.xml' path='Class[@name="CPageZoneGraphicExternalImage"]/GetTransparencyMask/TypeTags/*' />
        internal CImage? GetTransparencyMask()
        {
            idrs_exception exception = new idrs_exception();
            nint returnValue = CPageZoneGraphicExternalImage_GetTransparencyMask(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Follows the same wrap-then-test sequence as GetImage, so a native null object yields
            // null rather than a CImage.
            CImage returnObject = new CImage(returnValue, true);
            if (IsNullObject(returnValue) == 1)
            {
                returnObject.Dispose();
                return null;
            }
            return returnObject;
        }
        
        

        /// <summary>
        /// Sets no handle and no ownership flag, so a handle has to come from Create or SetPointer
        /// before the native methods are used.
        /// </summary>
        internal WGPageZoneGraphicExternalImage()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Frees only objects this wrapper created; adopted handles and an already-cleared
            // pointer are left alone, so repeated Dispose calls do nothing further.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception exception = new idrs_exception();
                CPageZoneGraphicExternalImage_Destroy(m_classPointer, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                // Cleared only after a successful destroy; if the native call reports an error,
                // the pointer is kept and the exception propagates.
                m_classPointer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Destroy();
            // Tells the runtime to skip finalization for this instance, since Destroy has already
            // run.
            GC.SuppressFinalize(this);
        }

        internal nint GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(nint ptr)
        {
            m_classPointer = ptr;
            // Marks the adopted handle as not owned, so Destroy leaves it for whoever created it.
            m_isClassPointerFromCreate = false;
        }
    }
}
