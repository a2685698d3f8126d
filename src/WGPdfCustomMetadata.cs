/*
 * Binds only the create and destroy functions for a native PDF custom metadata object. This gives
 * CPdfCustomMetadata a handle, which it then shares with its container base through SetPointer.
 * The handle is kept in m_ptr and destroyed on release only when OwnsHandle is true.
 */
using System;

namespace IDRSNET
{
    internal class WGPdfCustomMetadata : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcustommetadata_create();

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcustommetadata_destroy(IntPtr handle);

        #endregion

        internal WGPdfCustomMetadata()
        {
        }

        /// <summary>
        /// isFromCreate false marks a borrowed handle, which release clears without destroying.
        /// </summary>
        internal WGPdfCustomMetadata(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPdfCustomMetadata()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns at once when cleared; otherwise destroys an owned handle, then zeroes m_ptr so
        /// later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pdfcustommetadata_destroy(m_ptr);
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
        /// Overwrites m_ptr with the new object without releasing an earlier one.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pdfcustommetadata_create();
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
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Defaults to true, so the object made by Create is destroyed on release.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
