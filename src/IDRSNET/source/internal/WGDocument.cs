/*
 * Wraps a native document object from the "idrs" library through P/Invoke. It keeps the native
 * handle together with a flag that says whether this wrapper created it and must destroy it. A
 * document is built either natively, with the native default page collection then wrapped in a
 * page-collection helper, or around a caller's page collection, whose helper pointer goes into the
 * native create call. Each native call reports failure in an idrs_exception struct, which becomes
 * a CIDRSException when its error code is nonzero. Metadata is read lazily and cached, and Destroy
 * frees the native object before the helper.
 */
namespace IDRSNET {
    using System;
    using System.Runtime.InteropServices;

    internal class WGDocument : WrapperGlue, IDisposable {
        /// <summary>
        /// Set by either Create overload; a repeated Create releases the previous helper before
        /// replacing it.
        /// </summary>
        WGPageCollectionHelper m_objPageCollectionHelper;
        /// <summary>
        /// Cache filled on the first GetMetadata and overwritten by SetMetadata.
        /// </summary>
        internal CDocumentMetadata m_objMetadata;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocument_Create(System.IntPtr argIDRS, int bBlocking, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocument_Create3(System.IntPtr argPageCollection, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocument_Destroy(System.IntPtr argCDocument, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocument_GetPages(System.IntPtr argCDocument, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocument_GetMetadata(System.IntPtr argCDocument, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocument_SetMetadata(System.IntPtr argCDocument, System.IntPtr argMetadata, ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing handle; with the default isFromCreate of false, Destroy never frees
        /// the native object.
        /// </summary>
        internal WGDocument(System.IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal System.IntPtr Create(CIDRS argIDRS, bool bBlocking)
        {
            idrs_exception exception = new idrs_exception();
            // Cleared before the call so that a failed create leaves the wrapper non-owning, and
            // Destroy will not free a handle it never got.
            m_isClassPointerFromCreate = false;
            // A null argIDRS is sent as a zero pointer, and bBlocking is marshalled as 1 or 0.
            m_classPointer = CDocument_Create(argIDRS != null ? argIDRS.GetPointer() : System.IntPtr.Zero, bBlocking ? 1 : 0, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            
            // CDocument_Create assigns a default internal object to access its pages.
            // Next, a code intercepts it and replaces with our wrapper helper. So, we need to create it here.
            CDefaultPageCollection xInternalPageCollItf = new CDefaultPageCollection(CDocument_GetPages(m_classPointer, ref exception), false);

            // The same exception struct is reused, so this check reflects only the
            // CDocument_GetPages call.
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            if (m_objPageCollectionHelper != null)
            {
                m_objPageCollectionHelper.Dispose();
                m_objPageCollectionHelper = null;
            }

            m_objPageCollectionHelper = new WGPageCollectionHelper(xInternalPageCollItf);
            
            return m_classPointer;
        }

        internal System.IntPtr Create(IPageCollection argPageCollection)
        {
            if (m_objPageCollectionHelper != null)
            {
                m_objPageCollectionHelper.Destroy();
                m_objPageCollectionHelper = null;
            }

            // The helper must exist first because its pointer is the input to CDocument_Create3;
            // if that call throws, the helper stays assigned and Destroy's early branch disposes
            // it.
            m_objPageCollectionHelper = new WGPageCollectionHelper(argPageCollection);

            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CDocument_Create3(m_objPageCollectionHelper.GetPointer(), ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IPageCollection GetPages()
        {
            // Returns the caller's own collection after Create(IPageCollection), or the wrapped
            // native default after Create(CIDRS, bool).
            return m_objPageCollectionHelper.GetInstance();
        }

        internal CDocumentMetadata GetMetadata()
        {
            idrs_exception exception = new idrs_exception();

            // Only the first call reaches native code; later calls return the same cached object.
            if (m_objMetadata == null) {
                var ptrRetVal = CDocument_GetMetadata(m_classPointer, ref exception);

                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                m_objMetadata = new CDocumentMetadata(ptrRetVal, true);

            }

            return m_objMetadata;
        }

        internal void SetMetadata(CDocumentMetadata argMetadata)
        {
            idrs_exception exception = new idrs_exception();
            // A null argument is sent as a zero pointer, and the cache is updated only after
            // success, so storing null makes the next GetMetadata query native code again.
            CDocument_SetMetadata(m_classPointer, argMetadata != null ? argMetadata.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_objMetadata = argMetadata;
        }


        /// <summary>
        /// Leaves the handle zero and ownership false until a Create call.
        /// </summary>
        internal WGDocument()
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// A non-owning or empty wrapper only releases its helper; an owning one destroys the
        /// native object first.
        /// </summary>
        internal void Destroy()
        {
            // Must destroy our helper object only after the original CDocument use it to destroy itself.
            if (m_isClassPointerFromCreate == false || m_classPointer == System.IntPtr.Zero)
            {
                if (m_objPageCollectionHelper != null)
                {
                    m_objPageCollectionHelper.Dispose();
                    m_objPageCollectionHelper = null;
                }
                return;
            }

            idrs_exception exception = new idrs_exception();
            CDocument_Destroy(m_classPointer, ref exception);

            // The helper is disposed even when native destruction failed, before the error is
            // thrown.
            if (m_objPageCollectionHelper != null)
            {
                m_objPageCollectionHelper.Dispose();
                m_objPageCollectionHelper = null;
            }

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Zeroed only on success, so a second Destroy takes the early branch.
            m_classPointer = System.IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal System.IntPtr GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(System.IntPtr ptr)
        {
            // The new handle is marked non-owning, so this wrapper never destroys it, and any
            // previously owned handle is not destroyed here either.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
