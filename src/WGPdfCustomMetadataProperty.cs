/*
 * Binds the native PDF custom metadata property functions and exposes the property's name and
 * value as typed methods for CPdfCustomMetadataProperty. The handle in m_ptr is either created
 * here, optionally then filled with a name and value, or adopted through the pointer constructor
 * with ownership from isFromCreate. OwnsHandle decides whether release calls
 * pdfcustommetadataproperty_destroy. Each string call checks an out exception pointer and turns a
 * reported failure into a thrown exception. The getters copy the returned ANSI buffer before
 * freeing it with WGBase.release_string.
 */
using System;

namespace IDRSNET
{
    internal class WGPdfCustomMetadataProperty : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcustommetadataproperty_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcustommetadataproperty_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadataproperty_get_property_name(IntPtr handle, out IntPtr strPropertyName, out IntPtr exception);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadataproperty_set_property_name(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string strPropertyName, out IntPtr exception);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadataproperty_get_property_value(IntPtr handle, out IntPtr strPropertyValue, out IntPtr exception);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadataproperty_set_property_value(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string strPropertyValue, out IntPtr exception);

        /// <summary>
        /// Takes an existing property handle as its first argument and returns nothing;
        /// Create(name, value) calls it right after making that handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadataproperty_create_with_property(IntPtr hpdfcustommetadataproperty, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string strPropertyName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string strPropertyValue, out IntPtr exception);

        #endregion

        internal WGPdfCustomMetadataProperty()
        {
        }

        /// <summary>
        /// When isFromCreate is false, release clears m_ptr without destroying the property.
        /// </summary>
        internal WGPdfCustomMetadataProperty(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        /// <summary>
        /// Runs only when Dispose was never called.
        /// </summary>
        ~WGPdfCustomMetadataProperty()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns at once if already cleared; otherwise destroys only an owned handle, then zeroes
        /// m_ptr so a repeated call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pdfcustommetadataproperty_destroy(m_ptr);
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
        /// <summary>
        /// Returns the handle, unlike the two-string overload, which only stores it.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pdfcustommetadataproperty_create();
            return m_ptr;
        }
        internal unsafe void Create(String strPropertyName, String strPropertyValue)
        {
            IntPtr exception;
            // Two steps: an empty property is created and stored first, so the next call has a
            // handle to fill.
            m_ptr = pdfcustommetadataproperty_create();
            pdfcustommetadataproperty_create_with_property(GetPointer(), strPropertyName, strPropertyValue, out exception);
            // If native code rejects the name or value, this throws after m_ptr has already been
            // set, so the helper still holds the created handle.
            WGIDRSException.ThrowException(exception);
        }
        #endregion
        #region Class Methods
        internal void Destroy()
        {
            Dispose();
        }
        #endregion
        #region Instance Methods
        internal unsafe String GetPropertyName()
        {
            IntPtr exception;
            // The name comes back through an out pointer; the error check runs before that pointer
            // is used.
            pdfcustommetadataproperty_get_property_name(GetPointer(), out var ___ret, out exception);
            WGIDRSException.ThrowException(exception);
            // A zero pointer converts to null.
            var __ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(___ret);
            // The native buffer is freed after the managed copy is made.
            WGBase.release_string(___ret);
            return __ret;
        }
        internal unsafe void SetPropertyName(String strPropertyName)
        {
            IntPtr exception;
            // The name is marshalled as temporary ANSI; a reported failure is thrown right after
            // the call.
            pdfcustommetadataproperty_set_property_name(GetPointer(), strPropertyName, out exception);
            WGIDRSException.ThrowException(exception);
        }
        internal unsafe String GetPropertyValue()
        {
            IntPtr exception;
            pdfcustommetadataproperty_get_property_value(GetPointer(), out var ___ret, out exception);
            WGIDRSException.ThrowException(exception);
            // The same copy-then-free sequence as the name getter.
            var __ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(___ret);
            WGBase.release_string(___ret);
            return __ret;
        }
        internal unsafe void SetPropertyValue(String strPropertyValue)
        {
            IntPtr exception;
            // The value is marshalled as ANSI; failures are thrown right after the call.
            pdfcustommetadataproperty_set_property_value(GetPointer(), strPropertyValue, out exception);
            WGIDRSException.ThrowException(exception);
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
