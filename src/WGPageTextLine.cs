/*
 * Binds the native text line functions and exposes bounding polygon, word list and baseline as
 * typed methods for CPageTextLine. One handle is kept in m_ptr. If it is created here, OwnsHandle
 * stays true and release destroys it; if it is supplied through the pointer constructor, ownership
 * comes from isFromCreate. Getters wrap returned native pointers in new objects that do not own
 * them. Setters pass the argument's handle, or IntPtr.Zero for null, and keep the argument alive
 * until the call ends.
 */
using System;

namespace IDRSNET
{
    internal class WGPageTextLine : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_textline_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_textline_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_textline_get_bounding_polygon(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_textline_set_bounding_polygon(IntPtr handle, IntPtr boundingPolygon);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_textline_get_words(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_textline_set_words(IntPtr handle, IntPtr words);

        /// <summary>
        /// The baseline crosses as a plain signed int with no conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static int pageelement_textline_get_baseline(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_textline_set_baseline(IntPtr handle, int nbaseline);

        #endregion

        internal WGPageTextLine()
        {
        }

        /// <summary>
        /// When isFromCreate is false, release clears the pointer without destroying the native
        /// line.
        /// </summary>
        internal WGPageTextLine(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        /// <summary>
        /// Runs only when Dispose was never called.
        /// </summary>
        ~WGPageTextLine()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clears m_ptr after an optional destroy, so a repeated release is a no-op; the disposing
        /// flag is not consulted.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_textline_destroy(m_ptr);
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
        /// Swaps the handle without releasing the old one or changing OwnsHandle.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// Overwrites m_ptr with a new native line; any earlier handle is not released.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pageelement_textline_create();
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
        internal unsafe CPolygon GetBoundingPolygon()
        {
            var ___ret = pageelement_textline_get_bounding_polygon(GetPointer());
            // Ownership false: disposing the polygon wrapper leaves the native polygon in place.
            return new CPolygon(___ret, false);
        }
        internal unsafe void SetBoundingPolygon(CPolygon boundingPolygon)
        {
            pageelement_textline_set_bounding_polygon(GetPointer(), boundingPolygon == null ? IntPtr.Zero : boundingPolygon.GetPointer());
            // Keeps the polygon wrapper from being finalized until native code has received its
            // handle.
            GC.KeepAlive(boundingPolygon);
        }
        internal unsafe CIDRSObjArray<CPageWord> GetWords()
        {
            var ___ret = pageelement_textline_get_words(GetPointer());
            // Wraps the native word list without taking ownership.
            return new CIDRSObjArray<CPageWord>(___ret, false);
        }
        internal unsafe void SetWords(CIDRSObjArray<CPageWord> words)
        {
            // A null list is forwarded as IntPtr.Zero.
            pageelement_textline_set_words(GetPointer(), words == null ? IntPtr.Zero : words.GetPointer());
            GC.KeepAlive(words);
        }
        internal unsafe Int32 GetBaseline()
        {
            var ___ret = pageelement_textline_get_baseline(GetPointer());
            return ___ret;
        }
        internal unsafe void SetBaseline(Int32 nbaseline)
        {
            pageelement_textline_set_baseline(GetPointer(), nbaseline);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Decides whether release calls pageelement_textline_destroy.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
