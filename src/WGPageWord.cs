/*
 * Binds the native word functions and exposes style, hyperlink kind, bounding polygon and text
 * elements as typed methods for CPageWord. One native handle sits in m_ptr, created here or
 * supplied through the pointer constructor; OwnsHandle decides whether release calls
 * pageelement_word_destroy. Object getters return new wrappers, built with ownership false, over
 * the returned pointers. Setters forward the argument's handle or IntPtr.Zero and keep the
 * argument alive through the call. Enum values are cast by number between the public and IDRSNETFE
 * types.
 */
using System;

namespace IDRSNET
{
    internal class WGPageWord : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_word_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_word_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_word_get_style(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_word_set_style(IntPtr handle, IntPtr pstyle);

        /// <summary>
        /// The hyperlink kind crosses as the IDRSNETFE enum; the instance methods cast it to the
        /// public Hyperlink enum.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.Hyperlink pageelement_word_get_hyperlink_type(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_word_set_hyperlink_type(IntPtr handle, IDRSNETFE.Hyperlink hyperlinkType);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_word_get_bounding_polygon(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_word_set_bounding_polygon(IntPtr handle, IntPtr boundingPolygon);

        /// <summary>
        /// Returns a pointer to the word's list of text elements, which is later wrapped without
        /// ownership.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_word_get_text_elements(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_word_set_text_elements(IntPtr handle, IntPtr textElements);

        #endregion

        internal WGPageWord()
        {
        }

        /// <summary>
        /// When isFromCreate is false, the handle is treated as borrowed and never destroyed here.
        /// </summary>
        internal WGPageWord(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageWord()
        {
            Dispose(false);
        }

        /// <summary>
        /// The early return makes a second release harmless; after the optional destroy, m_ptr is
        /// cleared regardless of the disposing flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_word_destroy(m_ptr);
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
        /// Replaces the handle without releasing the old one; OwnsHandle is unchanged.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// Stores a freshly created word; a handle already held is overwritten, not released.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pageelement_word_create();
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
        internal unsafe CPageStyleWord GetStyle()
        {
            var ___ret = pageelement_word_get_style(GetPointer());
            // Ownership false, so disposing the returned style does not destroy the word's native
            // style.
            return new CPageStyleWord(___ret, false);
        }
        internal unsafe void SetStyle(CPageStyleWord pstyle)
        {
            pageelement_word_set_style(GetPointer(), pstyle == null ? IntPtr.Zero : pstyle.GetPointer());
            // Held until this point so the style's native object cannot be finalized while native
            // code reads it.
            GC.KeepAlive(pstyle);
        }
        internal unsafe Hyperlink GetHyperlinkType()
        {
            var ___ret = pageelement_word_get_hyperlink_type(GetPointer());
            // Numeric cast; an out-of-range native value is kept as is rather than rejected.
            return (Hyperlink)___ret;
        }
        internal unsafe void SetHyperlinkType(Hyperlink hyperlinkType)
        {
            pageelement_word_set_hyperlink_type(GetPointer(), (IDRSNETFE.Hyperlink)hyperlinkType);
        }
        internal unsafe CPolygon GetBoundingPolygon()
        {
            var ___ret = pageelement_word_get_bounding_polygon(GetPointer());
            return new CPolygon(___ret, false);
        }
        internal unsafe void SetBoundingPolygon(CPolygon boundingPolygon)
        {
            pageelement_word_set_bounding_polygon(GetPointer(), boundingPolygon == null ? IntPtr.Zero : boundingPolygon.GetPointer());
            GC.KeepAlive(boundingPolygon);
        }
        internal unsafe CIDRSObjArray<CPageTextElement> GetTextElements()
        {
            var ___ret = pageelement_word_get_text_elements(GetPointer());
            // The list wrapper does not own the native array it points to.
            return new CIDRSObjArray<CPageTextElement>(___ret, false);
        }
        internal unsafe void SetTextElements(CIDRSObjArray<CPageTextElement> textElements)
        {
            pageelement_word_set_text_elements(GetPointer(), textElements == null ? IntPtr.Zero : textElements.GetPointer());
            GC.KeepAlive(textElements);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// True by default; only the pointer constructor can set it to false.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
