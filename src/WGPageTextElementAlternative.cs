/*
 * Binds the native functions for a text element alternative and exposes its score, confidence and
 * text as typed methods for CPageTextElementAlternative. One native handle lives in m_ptr, set by
 * Create or by the pointer constructor. OwnsHandle decides whether Dispose calls
 * pageelement_text_alternative_destroy before clearing it. The text accessors check the native
 * exception pointer first and free the returned string buffer after copying it.
 */
using System;

namespace IDRSNET
{
    internal class WGPageTextElementAlternative : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_alternative_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_alternative_destroy(IntPtr handle);

        /// <summary>
        /// Unsigned 32-bit score passed without conversion or range checks here.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static uint pageelement_text_alternative_get_ocr_local_score(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_alternative_set_ocr_local_score(IntPtr handle, UInt32 score);

        /// <summary>
        /// The text comes back through an out pointer that GetTextValue frees with
        /// WGBase.release_string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pageelement_text_alternative_get_text_value(IntPtr handle, out IntPtr textValue, out IntPtr exception);

        /// <summary>
        /// The managed string is marshalled to a temporary ANSI buffer; null is passed as a null
        /// pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pageelement_text_alternative_set_text_value(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string textValue, out IntPtr exception);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static uint pageelement_text_alternative_get_ocr_confidence(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_alternative_set_ocr_confidence(IntPtr handle, UInt32 nocr_confidence);

        #endregion

        internal WGPageTextElementAlternative()
        {
        }

        /// <summary>
        /// isFromCreate false marks the handle as borrowed, so release forgets it without
        /// destroying it.
        /// </summary>
        internal WGPageTextElementAlternative(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageTextElementAlternative()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns early when already released. Otherwise it destroys the native object only if
        /// owned, then clears m_ptr so a second call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_text_alternative_destroy(m_ptr);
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
        /// Stores the new handle in m_ptr, replacing any previous one without releasing it.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pageelement_text_alternative_create();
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
        /// <summary>
        /// Forwards the current handle as is; after release that is IntPtr.Zero.
        /// </summary>
        internal unsafe UInt32 GetOcrLocalScore()
        {
            var ___ret = pageelement_text_alternative_get_ocr_local_score(GetPointer());
            return ___ret;
        }
        internal unsafe void SetOcrLocalScore(UInt32 score)
        {
            pageelement_text_alternative_set_ocr_local_score(GetPointer(), score);
        }
        internal unsafe String GetTextValue()
        {
            IntPtr exception;
            pageelement_text_alternative_get_text_value(GetPointer(), out var ___ret, out exception);
            // The error check comes before the returned pointer is converted.
            WGIDRSException.ThrowException(exception);
            // Copies the ANSI text into a managed string; a zero pointer gives null.
            var __ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(___ret);
            // Frees the native buffer now that the managed copy exists.
            WGBase.release_string(___ret);
            return __ret;
        }
        internal unsafe void SetTextValue(String textValue)
        {
            IntPtr exception;
            pageelement_text_alternative_set_text_value(GetPointer(), textValue, out exception);
            // Throws if native code reported a failure.
            WGIDRSException.ThrowException(exception);
        }
        internal unsafe UInt32 GetOcrConfidence()
        {
            var ___ret = pageelement_text_alternative_get_ocr_confidence(GetPointer());
            return ___ret;
        }
        internal unsafe void SetOcrConfidence(UInt32 nocr_confidence)
        {
            pageelement_text_alternative_set_ocr_confidence(GetPointer(), nocr_confidence);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Defaults to true, so helpers built with the parameterless constructor destroy what
        /// Create made.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        /// <summary>
        /// IntPtr.Zero before Create and after release.
        /// </summary>
        private IntPtr m_ptr;
    }
}
