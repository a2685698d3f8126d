/*
 * Binds the native text element functions of the native library with the Cdecl convention and
 * turns them into typed methods for CPageTextElement. An instance holds one native handle in
 * m_ptr, filled either by Create or by the pointer constructor; OwnsHandle decides whether
 * releasing it calls pageelement_text_destroy. Object-valued getters wrap returned pointers in new
 * wrappers built with ownership false. Setters pass the argument's handle, or IntPtr.Zero for
 * null, and keep the argument alive until the call ends. The string members check a native
 * exception pointer before using any result.
 */
using System;

namespace IDRSNET
{
    internal class WGPageTextElement : IDisposable
    {
        #region PInvoke
        
        /// <summary>
        /// Returns a new native handle; Create stores it as the owned handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_destroy(IntPtr handle);

        /// <summary>
        /// GetStyle wraps the returned pointer without taking ownership.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_get_style(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_style(IntPtr handle, IntPtr pstyle);

        /// <summary>
        /// The IDRSNETFE enum crosses by value; the instance methods cast it to and from the public
        /// Language enum.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.Language pageelement_text_get_language(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_language(IntPtr handle, IDRSNETFE.Language language);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static uint pageelement_text_get_ocr_local_score(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_ocr_local_score(IntPtr handle, UInt32 score);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_get_alternatives(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_alternatives(IntPtr handle, IntPtr alternatives);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static uint pageelement_text_get_ocr_confidence(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_ocr_confidence(IntPtr handle, UInt32 nocr_confidence);

        /// <summary>
        /// GetTextValue converts the returned buffer and then frees it with WGBase.release_string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pageelement_text_get_text_value(IntPtr handle, out IntPtr textValue, out IntPtr exception);

        /// <summary>
        /// LPStr marshalling converts the managed string to a null-terminated ANSI buffer for the
        /// duration of the call; a null string is passed as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pageelement_text_set_text_value(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string textValue, out IntPtr exception);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_text_get_bounding_polygon(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_text_set_bounding_polygon(IntPtr handle, IntPtr boundingPolygon);

        #endregion

        /// <summary>
        /// Leaves m_ptr at IntPtr.Zero and OwnsHandle true, so a later Create yields an owned
        /// handle.
        /// </summary>
        internal WGPageTextElement()
        {
        }

        /// <summary>
        /// For handles returned by native getters; when isFromCreate is false, release never
        /// destroys the native object.
        /// </summary>
        internal WGPageTextElement(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        /// <summary>
        /// Runs only when Dispose was never called, and releases the handle the same way.
        /// </summary>
        ~WGPageTextElement()
        {
            Dispose(false);
        }

        /// <summary>
        /// Zeroing m_ptr after the optional destroy turns every later call into a no-op, so a
        /// double release cannot reach native code twice; the disposing flag does not change
        /// behaviour. For example, a borrowed handle (OwnsHandle false) is simply forgotten, while
        /// an owned one is destroyed first.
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
        /// Replaces the handle without releasing the old one and without changing OwnsHandle.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// Overwrites m_ptr without releasing any earlier handle. OwnsHandle keeps its current
        /// value, which is true after the parameterless constructor.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pageelement_text_create();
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
        internal unsafe CPageStyleTextElement GetStyle()
        {
            var ___ret = pageelement_text_get_style(GetPointer());
            // Ownership false: the style stays owned on the native side, and disposing the wrapper
            // does not destroy it.
            return new CPageStyleTextElement(___ret, false);
        }
        internal unsafe void SetStyle(CPageStyleTextElement pstyle)
        {
            pageelement_text_set_style(GetPointer(), pstyle == null ? IntPtr.Zero : pstyle.GetPointer());
            // Keeps the style wrapper, and so its native object, from being finalized before the
            // native call has returned.
            GC.KeepAlive(pstyle);
        }
        internal unsafe Language GetLanguage()
        {
            var ___ret = pageelement_text_get_language(GetPointer());
            // Numeric cast between the two enum types; an unknown native value passes through
            // unchanged.
            return (Language)___ret;
        }
        internal unsafe void SetLanguage(Language language)
        {
            pageelement_text_set_language(GetPointer(), (IDRSNETFE.Language)language);
        }
        internal unsafe UInt32 GetOcrLocalScore()
        {
            var ___ret = pageelement_text_get_ocr_local_score(GetPointer());
            return ___ret;
        }
        internal unsafe void SetOcrLocalScore(UInt32 score)
        {
            pageelement_text_set_ocr_local_score(GetPointer(), score);
        }
        internal unsafe CIDRSObjArray<CPageTextElementAlternative> GetAlternatives()
        {
            var ___ret = pageelement_text_get_alternatives(GetPointer());
            // Array wrapper over the native list, built without ownership.
            return new CIDRSObjArray<CPageTextElementAlternative>(___ret, false);
        }
        internal unsafe void SetAlternatives(CIDRSObjArray<CPageTextElementAlternative> alternatives)
        {
            pageelement_text_set_alternatives(GetPointer(), alternatives == null ? IntPtr.Zero : alternatives.GetPointer());
            GC.KeepAlive(alternatives);
        }
        internal unsafe UInt32 GetOcrConfidence()
        {
            var ___ret = pageelement_text_get_ocr_confidence(GetPointer());
            return ___ret;
        }
        internal unsafe void SetOcrConfidence(UInt32 nocr_confidence)
        {
            pageelement_text_set_ocr_confidence(GetPointer(), nocr_confidence);
        }
        internal unsafe String GetTextValue()
        {
            IntPtr exception;
            // The exception pointer is checked before the text pointer is touched.
            pageelement_text_get_text_value(GetPointer(), out var ___ret, out exception);
            WGIDRSException.ThrowException(exception);
            // PtrToStringAnsi returns null for a zero pointer, so a missing value becomes a null
            // string.
            var __ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(___ret);
            // The native buffer is freed once the managed copy exists; the returned string does
            // not depend on it.
            WGBase.release_string(___ret);
            return __ret;
        }
        internal unsafe void SetTextValue(String textValue)
        {
            IntPtr exception;
            pageelement_text_set_text_value(GetPointer(), textValue, out exception);
            // Throws if native code reported an error; otherwise nothing is returned.
            WGIDRSException.ThrowException(exception);
        }
        internal unsafe CPolygon GetBoundingPolygon()
        {
            var ___ret = pageelement_text_get_bounding_polygon(GetPointer());
            return new CPolygon(___ret, false);
        }
        internal unsafe void SetBoundingPolygon(CPolygon boundingPolygon)
        {
            pageelement_text_set_bounding_polygon(GetPointer(), boundingPolygon == null ? IntPtr.Zero : boundingPolygon.GetPointer());
            GC.KeepAlive(boundingPolygon);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// True unless the pointer constructor was given isFromCreate false; it decides whether
        /// Dispose destroys the native object.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        /// <summary>
        /// IntPtr.Zero both before Create and after release.
        /// </summary>
        private IntPtr m_ptr;
    }
}
