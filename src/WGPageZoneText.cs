/*
 * Binds the native text zone functions and exposes the zone's paragraph groups as typed methods
 * for CPageZoneText. The handle in m_ptr comes from Create, either empty or built from an existing
 * page element, or from the pointer constructor. OwnsHandle decides whether release calls the
 * native destroy. The paragraph-group getter wraps the returned list without ownership, and the
 * setter forwards the list's handle or IntPtr.Zero while keeping the list alive.
 */
using System;

namespace IDRSNET
{
    internal class WGPageZoneText : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_create();

        /// <summary>
        /// Takes an existing page element's handle, or IntPtr.Zero when the zone is null.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_create_with_pageelement(IntPtr argpageelement);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_get_paragraphs_groups(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_paragraphs_groups(IntPtr handle, IntPtr paragraphsGroups);

        #endregion

        internal WGPageZoneText()
        {
        }

        /// <summary>
        /// When isFromCreate is false, release forgets the handle without destroying the zone.
        /// </summary>
        internal WGPageZoneText(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageZoneText()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns early once cleared; otherwise destroys only an owned handle and then zeroes
        /// m_ptr.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_text_destroy(m_ptr);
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
            m_ptr = pageelement_text_create();
            return m_ptr;
        }
        internal IntPtr Create(CPageZone argPageZone)
        {
            // The source zone is not kept alive here; CPageZoneText's constructor does that.
            m_ptr = pageelement_text_create_with_pageelement(argPageZone == null ? IntPtr.Zero : argPageZone.GetPointer());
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
        internal unsafe CIDRSObjArray<CPageParagraphsGroup> GetParagraphsGroups()
        {
            var ___ret = pageelement_text_get_paragraphs_groups(GetPointer());
            // Non-owning wrap: disposing the groups wrapper leaves the native list in the zone.
            return new CIDRSObjArray<CPageParagraphsGroup>(___ret, false);
        }
        internal unsafe void SetParagraphsGroups(CIDRSObjArray<CPageParagraphsGroup> paragraphsGroups)
        {
            pageelement_text_set_paragraphs_groups(GetPointer(), paragraphsGroups == null ? IntPtr.Zero : paragraphsGroups.GetPointer());
            // Held until the native setter returns, so its handle stays valid.
            GC.KeepAlive(paragraphsGroups);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// True unless the pointer constructor was given false.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
