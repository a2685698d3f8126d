/*
 * Binds the native PDF custom metadata container functions and exposes adding, reading, removing
 * and counting resources, plus the container name, as typed methods for
 * CPdfCustomMetadataContainer. One handle lives in m_ptr, made by either Create overload or
 * adopted through the pointer constructor, and OwnsHandle decides whether release destroys it.
 * Calls that can fail on the native side report through an out exception pointer. That pointer is
 * passed to WGIDRSException.ThrowException only after every argument has been kept alive for the
 * full call. Resources read back are wrapped without ownership.
 */
using System;

namespace IDRSNET
{
    internal class WGPdfCustomMetadataContainer : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcustommetadatacontainer_create();

        /// <summary>
        /// The name is marshalled as a temporary null-terminated ANSI string; null becomes a null
        /// pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcustommetadatacontainer_create_with_name([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string strContainerName);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcustommetadatacontainer_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadatacontainer_add_resource(IntPtr handle, IntPtr oPDFCustomMetadataResource, out IntPtr exception);

        /// <summary>
        /// The resources arrive as an IntPtr array; no element count is passed alongside it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadatacontainer_add_resources(IntPtr handle, IntPtr[] oPDFCustomMetadataResource, out IntPtr exception);

        /// <summary>
        /// The unsigned index is forwarded unchecked, and GetAt wraps the returned pointer without
        /// ownership.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pdfcustommetadatacontainer_get_resource_at(IntPtr handle, UInt32 nResourceIndex);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcustommetadatacontainer_remove_resource_at(IntPtr handle, UInt32 nResourceIndex);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pdfcustommetadatacontainer_remove_all(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static UInt32 pdfcustommetadatacontainer_get_count(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <remarks><paramref name="exception"/> must be freed by caller using release_exception</remarks>
        internal static extern unsafe void pdfcustommetadatacontainer_get_container_name(IntPtr handle, out IntPtr strContainerName, out IntPtr exception);

        #endregion

        internal WGPdfCustomMetadataContainer()
        {
        }

        /// <summary>
        /// When isFromCreate is false, release clears the pointer but leaves the native container
        /// alone.
        /// </summary>
        internal WGPdfCustomMetadataContainer(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPdfCustomMetadataContainer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns early on a cleared handle; otherwise destroys only an owned container, then
        /// zeroes m_ptr.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pdfcustommetadatacontainer_destroy(m_ptr);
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
        internal IntPtr Create()
        {
            m_ptr = pdfcustommetadatacontainer_create();
            return m_ptr;
        }
        /// <summary>
        /// Creates the container with its name in one call; no native exception pointer is checked
        /// here.
        /// </summary>
        internal unsafe IntPtr Create(String strContainerName)
        {
            m_ptr = pdfcustommetadatacontainer_create_with_name(strContainerName);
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
        internal unsafe void Add(CPdfCustomMetadataResource pPdfCustomMetadataResource)
        {
            IntPtr exception;
            // A null resource is sent as IntPtr.Zero.
            pdfcustommetadatacontainer_add_resource(GetPointer(), pPdfCustomMetadataResource == null ? IntPtr.Zero : pPdfCustomMetadataResource.GetPointer(), out exception);
            // Kept alive up to this point so the resource's handle stays valid for the whole
            // native call, even if an exception is raised next.
            GC.KeepAlive(pPdfCustomMetadataResource);
            WGIDRSException.ThrowException(exception);
        }
        internal unsafe void Add(CPdfCustomMetadataResource[] xPdfCustomMetadataResource)
        {
            IntPtr exception;
            // WGPdfCustomMetadataResource.convert turns the managed array into the IntPtr array
            // that the native call expects.
            pdfcustommetadatacontainer_add_resources(GetPointer(), WGPdfCustomMetadataResource.convert(xPdfCustomMetadataResource), out exception);
            GC.KeepAlive(xPdfCustomMetadataResource);
            // A reported failure becomes a thrown exception only after the array has been kept
            // alive.
            WGIDRSException.ThrowException(exception);
        }
        internal unsafe CPdfCustomMetadataResource GetAt(UInt32 uiIndex)
        {
            var ___ret = pdfcustommetadatacontainer_get_resource_at(GetPointer(), uiIndex);
            // Always typed as CPdfCustomMetadataResource and built with ownership false, so
            // disposing it leaves the item in the container.
            return new CPdfCustomMetadataResource(___ret, false);
        }
        internal unsafe void RemoveAt(UInt32 uiIndex)
        {
            pdfcustommetadatacontainer_remove_resource_at(GetPointer(), uiIndex);
        }
        internal unsafe void RemoveAll()
        {
            pdfcustommetadatacontainer_remove_all(GetPointer());
        }
        internal unsafe UInt32 GetCount()
        {
            var ___ret = pdfcustommetadatacontainer_get_count(GetPointer());
            // Unsigned count taken straight from native code; there is no cached copy.
            return ___ret;
        }
        internal unsafe String GetContainerName()
        {
            IntPtr exception;
            pdfcustommetadatacontainer_get_container_name(GetPointer(), out var ___ret, out exception);
            // Checked before the name pointer is converted.
            WGIDRSException.ThrowException(exception);
            // A zero pointer gives a null string.
            var __ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(___ret);
            // Frees the native name buffer once the managed copy exists.
            WGBase.release_string(___ret);
            return __ret;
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
