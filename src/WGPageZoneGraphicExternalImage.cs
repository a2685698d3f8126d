/*
 * Binds the native functions for a graphic zone built from an external image and exposes the image
 * and its transparency mask as typed methods for CPageZoneGraphicExternalImage. A single handle is
 * held in m_ptr. The two Create overloads make a new native element from one or two image handles,
 * while the pointer constructor adopts one with ownership taken from isFromCreate. Image getters
 * return CImage wrappers built with ownership false, and setters pass the image's handle or
 * IntPtr.Zero. Release destroys the element only when OwnsHandle is true.
 */
using System;

namespace IDRSNET
{
    internal class WGPageZoneGraphicExternalImage : IDisposable
    {
        #region PInvoke
        
        /// <summary>
        /// Takes the image's native handle, or IntPtr.Zero when Create receives null.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphicexternalimage_create(IntPtr argImage);

        /// <summary>
        /// Either image handle may be IntPtr.Zero when the matching argument is null.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphicexternalimage_create_with_transparencymask(IntPtr argImage, IntPtr argImageTransparencyMask);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_graphicexternalimage_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphicexternalimage_get_image(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_graphicexternalimage_set_image(IntPtr handle, IntPtr image);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphicexternalimage_get_transparency_mask(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_graphicexternalimage_set_transparency_mask(IntPtr handle, IntPtr imageTransparencyMask);

        #endregion

        internal WGPageZoneGraphicExternalImage()
        {
        }

        /// <summary>
        /// isFromCreate false marks a borrowed handle, which release forgets without destroying.
        /// </summary>
        internal WGPageZoneGraphicExternalImage(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageZoneGraphicExternalImage()
        {
            Dispose(false);
        }

        /// <summary>
        /// Stops at once on a cleared handle; otherwise destroys an owned handle and then clears
        /// m_ptr, so repeated calls do nothing more.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_graphicexternalimage_destroy(m_ptr);
            m_ptr = IntPtr.Zero;
        }

        /// <summary>
        /// Check IDisposable documentation for information about Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_ptr;
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// The image argument is not kept alive here; the public constructor does that with
        /// GC.KeepAlive.
        /// </summary>
        internal IntPtr Create(CImage argImage)
        {
            m_ptr = pageelement_graphicexternalimage_create(argImage == null ? IntPtr.Zero : argImage.GetPointer());
            return m_ptr;
        }
        internal IntPtr Create(CImage argImage, CImage argImageTransparencyMask)
        {
            // Overwrites m_ptr; any handle this helper already held is not released.
            m_ptr = pageelement_graphicexternalimage_create_with_transparencymask(argImage == null ? IntPtr.Zero : argImage.GetPointer(), argImageTransparencyMask == null ? IntPtr.Zero : argImageTransparencyMask.GetPointer());
            return m_ptr;
        }
        #endregion
        #region Class Methods
        /// <summary>
        /// Delegates to Dispose, which also suppresses this helper's finalizer.
        /// </summary>
        internal void Destroy()
        {
            Dispose();
        }
        #endregion
        #region Instance Methods
        internal unsafe CImage GetImage()
        {
            var ___ret = pageelement_graphicexternalimage_get_image(GetPointer());
            // The returned CImage does not own the native image, so disposing it leaves the zone's
            // image in place.
            return new CImage(___ret, false);
        }
        internal unsafe void SetImage(CImage image)
        {
            pageelement_graphicexternalimage_set_image(GetPointer(), image == null ? IntPtr.Zero : image.GetPointer());
            // Keeps the new image from being finalized until native code has taken its handle.
            GC.KeepAlive(image);
        }
        internal unsafe CImage GetTransparencyMask()
        {
            var ___ret = pageelement_graphicexternalimage_get_transparency_mask(GetPointer());
            // The same non-owning wrap as GetImage, applied to the mask pointer.
            return new CImage(___ret, false);
        }
        internal unsafe void SetTransparencyMask(CImage imageTransparencyMask)
        {
            pageelement_graphicexternalimage_set_transparency_mask(GetPointer(), imageTransparencyMask == null ? IntPtr.Zero : imageTransparencyMask.GetPointer());
            GC.KeepAlive(imageTransparencyMask);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Decides whether release calls pageelement_graphicexternalimage_destroy.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
