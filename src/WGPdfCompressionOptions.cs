/*
 * Binds the native PDF compression options functions and exposes bitonal format, color format and
 * compression quality as typed methods for CPdfCompressionOptions. The single handle lives in
 * m_ptr, created by Create or adopted through the pointer constructor. OwnsHandle decides whether
 * release calls pdfcompressionoptions_destroy. Every accessor is a direct call on the current
 * handle, with enum values cast by number between the public types and the IDRSNETFE types used in
 * the signatures.
 */
using System;

namespace IDRSNET
{
    internal class WGPdfCompressionOptions : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcompressionoptions_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcompressionoptions_destroy(IntPtr handle);

        /// <summary>
        /// Both format accessors use the IDRSNETFE ImageFormat enum; the instance methods convert
        /// it by value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.ImageFormat pdfcompressionoptions_get_bitonal_format(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcompressionoptions_set_bitonal_format(IntPtr handle, IDRSNETFE.ImageFormat bitonalFormat);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.ImageFormat pdfcompressionoptions_get_color_format(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcompressionoptions_set_color_format(IntPtr handle, IDRSNETFE.ImageFormat colorFormat);

        /// <summary>
        /// Quality crosses as the IDRSNETFE CompressionQuality enum.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.CompressionQuality pdfcompressionoptions_get_compression_quality(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcompressionoptions_set_compression_quality(IntPtr handle, IDRSNETFE.CompressionQuality compressionQuality);

        #endregion

        internal WGPdfCompressionOptions()
        {
        }

        /// <summary>
        /// Adopts an existing handle; when isFromCreate is false, release will not destroy it.
        /// </summary>
        internal WGPdfCompressionOptions(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        /// <summary>
        /// Runs only when Dispose was never called, and releases the handle the same way.
        /// </summary>
        ~WGPdfCompressionOptions()
        {
            Dispose(false);
        }

        /// <summary>
        /// A cleared handle returns at once and an owned one is destroyed. Either way m_ptr ends as
        /// IntPtr.Zero, so repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pdfcompressionoptions_destroy(m_ptr);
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
        /// Replaces the handle without releasing the old one or changing OwnsHandle.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// CPdfCompressionOptions ignores the returned value, because the handle is already stored
        /// here.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pdfcompressionoptions_create();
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
        internal unsafe ImageFormat GetBitonalFormat()
        {
            var ___ret = pdfcompressionoptions_get_bitonal_format(GetPointer());
            // Numeric cast; a native value with no public name is returned unchanged.
            return (ImageFormat)___ret;
        }
        internal unsafe void SetBitonalFormat(ImageFormat bitonalFormat)
        {
            // The public value is cast by number to the native enum, with no validation here.
            pdfcompressionoptions_set_bitonal_format(GetPointer(), (IDRSNETFE.ImageFormat)bitonalFormat);
        }
        internal unsafe ImageFormat GetColorFormat()
        {
            var ___ret = pdfcompressionoptions_get_color_format(GetPointer());
            return (ImageFormat)___ret;
        }
        internal unsafe void SetColorFormat(ImageFormat colorFormat)
        {
            pdfcompressionoptions_set_color_format(GetPointer(), (IDRSNETFE.ImageFormat)colorFormat);
        }
        internal unsafe CompressionQuality GetCompressionQuality()
        {
            var ___ret = pdfcompressionoptions_get_compression_quality(GetPointer());
            return (CompressionQuality)___ret;
        }
        internal unsafe void SetCompressionQuality(CompressionQuality compressionQuality)
        {
            // Forwarded unchanged after the numeric cast; invalid values are left to native code.
            pdfcompressionoptions_set_compression_quality(GetPointer(), (IDRSNETFE.CompressionQuality)compressionQuality);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// True unless the pointer constructor was told otherwise.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
