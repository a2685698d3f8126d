/*
 * Binds the native graphic zone functions for CPageZoneGraphic: creating an empty graphic zone or
 * one derived from an existing page element, destroying it, and reading its source kind. The
 * handle lives in m_ptr. OwnsHandle, which is true unless the pointer constructor is given false,
 * decides whether release destroys it.
 */
using System;

namespace IDRSNET
{
    internal class WGPageZoneGraphic : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphic_create();

        /// <summary>
        /// Takes the handle of an existing page element; Create passes IntPtr.Zero when the zone
        /// argument is null.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_graphic_create_with_pageelement(IntPtr argpageelement);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_graphic_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.PageZoneGraphicSource pageelement_graphic_get_graphic_source_type(IntPtr handle);

        #endregion

        internal WGPageZoneGraphic()
        {
        }

        internal WGPageZoneGraphic(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageZoneGraphic()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns early on a cleared handle, destroys it only when owned, then clears it, so
        /// repeated calls are harmless.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_graphic_destroy(m_ptr);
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

        /// <summary>
        /// Adopts a handle without releasing the old one or changing OwnsHandle.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        internal IntPtr Create()
        {
            m_ptr = pageelement_graphic_create();
            return m_ptr;
        }
        internal IntPtr Create(CPageZone argPageZone)
        {
            // The source zone is not kept alive here; CPageZoneGraphic's constructor holds it with
            // GC.KeepAlive until this returns.
            m_ptr = pageelement_graphic_create_with_pageelement(argPageZone == null ? IntPtr.Zero : argPageZone.GetPointer());
            return m_ptr;
        }
        #endregion
        #region Class Methods
        internal void Destroy()
        {
            Dispose();
        }
        #endregion
        #region Instance Methods
        internal unsafe PageZoneGraphicSource GetGraphicSourceType()
        {
            var ___ret = pageelement_graphic_get_graphic_source_type(GetPointer());
            // Numeric cast to the public PageZoneGraphicSource enum; unknown values pass through.
            return (PageZoneGraphicSource)___ret;
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Defaults to true, so a handle made by Create is destroyed on release.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
