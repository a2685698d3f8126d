/*
 * Wraps a native custom-metadata object from the idrs library and exposes only its lifecycle.
 * Create makes a new native object owned by this wrapper, while the pointer constructor or
 * SetPointer adopts an existing one. Destroy, reached through Dispose, frees the object only when
 * this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices; // DllImport

#pragma warning disable CS8632 // nullable warning
#pragma warning disable CS1591 // no comments warning

namespace IDRSNET
{
    /// <summary>
    ///   <para>Defines a structure of custom metadata to add to the PDF before saving.</para>
    /// </summary>
    /// <include file='Pdfenh_CPdfCustomMetadata.xml' path='Class[@name="CPdfCustomMetadata"]/TypeTags/*' />
    internal class WGPdfCustomMetadata : WrapperGlue, IDisposable
    {
        //Class Import Create Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPdfCustomMetadata_Create(ref idrs_exception pargException);

        //Class Import Destroy Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadata_Destroy(nint argCPdfCustomMetadata, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(nint argCObjPtr);

        //CLASS CONSTRUCTOR
        internal WGPdfCustomMetadata(nint ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // With the default isFromCreate of false, the handle is adopted and not freed by
            // Destroy.
            m_isClassPointerFromCreate = isFromCreate;
        }

        //Create Class
        internal nint Create()
        {
            idrs_exception exception = new idrs_exception();
            // Ownership is cleared before the call and set again only after the error check, so a
            // failed creation leaves nothing for Destroy to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPdfCustomMetadata_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal WGPdfCustomMetadata()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Skips adopted or already-cleared handles, so calling Dispose twice frees the native
            // object at most once.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception exception = new idrs_exception();
                CPdfCustomMetadata_Destroy(m_classPointer, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                // Kept unchanged when the native destroy reports an error, so the exception
                // propagates with the handle still set.
                m_classPointer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal nint GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(nint ptr)
        {
            m_classPointer = ptr;
            // Adopted handles are marked not owned.
            m_isClassPointerFromCreate = false;
        }
    }
}
