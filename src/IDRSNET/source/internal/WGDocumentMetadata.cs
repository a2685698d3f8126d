/*
 * Wraps a native document-metadata object that holds a metadata-info object plus three
 * collections: page bookmarks, digital signatures and attachments. Each collection getter caches
 * its CIDRSObjArray wrapper in a field. While the native side keeps returning the same array
 * pointer, the getter returns that same wrapper and destroys the redundant returned handle.
 * Setters pass the native side the handle of a wrapper the caller supplies. When this wrapper owns
 * the native object, Destroy disposes any cached arrays first and then frees the object; borrowed
 * handles and their caches are left untouched.
 */
namespace IDRSNET {
    using System;
    using System.Runtime.InteropServices;

    internal class WGDocumentMetadata : WrapperGlue, IDisposable {
        /// <summary>
        /// Cache for GetBookmarks; it stays null until the first call, and Destroy disposes it only
        /// when this wrapper owns the native object.
        /// </summary>
        internal CIDRSObjArray<CPageBookmark> m_objarrGetBookmarks;
        /// <summary>
        /// Cache for GetDigitalSignatures, with the same lifetime rules as m_objarrGetBookmarks.
        /// </summary>
        internal CIDRSObjArray<CDigitalSignature> m_objarrGetDigitalSignatures;
        /// <summary>
        /// Cache for GetAttachments, with the same lifetime rules.
        /// </summary>
        internal CIDRSObjArray<CAttachment> m_objarrGetAttachments;

        /// <summary>
        /// Frees a native array handle; the getters use it to release a returned handle that
        /// duplicates the cached array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(System.IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocumentMetadata_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocumentMetadata_Destroy(System.IntPtr argCDocumentMetadata, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocumentMetadata_GetMetadataInfo(System.IntPtr argCDocumentMetadata, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocumentMetadata_SetMetadataInfo(System.IntPtr argCDocumentMetadata, System.IntPtr argMetadataInfo, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocumentMetadata_GetBookmarks(System.IntPtr argCDocumentMetadata, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocumentMetadata_SetBookmarks(System.IntPtr argCDocumentMetadata, System.IntPtr xBookmarks, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocumentMetadata_GetDigitalSignatures(System.IntPtr argCDocumentMetadata, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocumentMetadata_SetDigitalSignatures(System.IntPtr argCDocumentMetadata, System.IntPtr xDigitalSignatures, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocumentMetadata_GetAttachments(System.IntPtr argCDocumentMetadata, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocumentMetadata_SetAttachments(System.IntPtr argCDocumentMetadata, System.IntPtr argAttachmentArray, ref idrs_exception pargException);

        internal WGDocumentMetadata(System.IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal System.IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // Cleared before the call so that a failed create leaves the wrapper unowned and
            // Destroy skips it.
            m_isClassPointerFromCreate = false;
            m_classPointer = CDocumentMetadata_Create(ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal CMetadataInfo GetMetadataInfo()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDocumentMetadata_GetMetadataInfo(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // The wrapper is built with the second argument true, then disposed and replaced by
            // null if IsNullObject reports 1 for the returned handle.
            CMetadataInfo objRetVal = new CMetadataInfo(ptrRetVal, true);

            if (IsNullObject(ptrRetVal) == 1) {
                objRetVal.Dispose();
                return null;
            }

            return objRetVal;
        }

        internal void SetMetadataInfo(CMetadataInfo argMetadataInfo)
        {
            idrs_exception exception = new idrs_exception();
            // A null CMetadataInfo is sent as IntPtr.Zero.
            CDocumentMetadata_SetMetadataInfo(m_classPointer, argMetadataInfo != null ? argMetadataInfo.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal CIDRSObjArray<CPageBookmark> GetBookmarks()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDocumentMetadata_GetBookmarks(m_classPointer, ref exception);

            // The error check runs before the cache logic, so a failed call leaves the cached
            // wrapper unchanged.
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Reuse the same array object if has the same array pointer.
            if (m_objarrGetBookmarks == null)
            {
                // First time running function. Creates new array.
                m_objarrGetBookmarks = new CIDRSObjArray<CPageBookmark>(ptrRetVal, true);
            }
            else if (m_objarrGetBookmarks.IsArrayPtrDifferent(ptrRetVal))
            {
                // The array object has a pointer. But it is different from current array. Creates new array.
                CIDRSObjArray<CPageBookmark> objTmp = new CIDRSObjArray<CPageBookmark>(ptrRetVal, true);
                // Callers holding the earlier wrapper keep it; from now on this getter returns the
                // new one.
                m_objarrGetBookmarks = objTmp;
            }
            else
            {
                // Destroy the returning object to prevent a memory leak, since it will not be used as array.
                ArrayInterface_Destroy(ptrRetVal, ref exception);

                // The exception structure is reused here; it reached this point with ErrorCode 0
                // from the earlier check.
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }

            // For example, two calls that return pointer P give back the same wrapper both times,
            // with the second P freed by ArrayInterface_Destroy; a third call that returns Q gives
            // a new wrapper around Q.
            return m_objarrGetBookmarks;
        }

        internal void SetBookmarks(CIDRSObjArray<CPageBookmark> xBookmarks)
        {
            idrs_exception exception = new idrs_exception();
            // Unlike the single-object setters, there is no null mapping here: GetPointer is
            // called on the argument directly, so a non-null array is required.
            CDocumentMetadata_SetBookmarks(m_classPointer, xBookmarks.GetPointer(), ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        /// <summary>
        /// Follows GetBookmarks step for step: callers receive the cached wrapper whenever the
        /// native array pointer has not changed, so two calls can return the same instance.
        /// </summary>
        internal CIDRSObjArray<CDigitalSignature> GetDigitalSignatures()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDocumentMetadata_GetDigitalSignatures(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Reuse the same array object if has the same array pointer.
            if (m_objarrGetDigitalSignatures == null)
            {
                // First time running function. Creates new array.
                m_objarrGetDigitalSignatures = new CIDRSObjArray<CDigitalSignature>(ptrRetVal, true);
            }
            else if (m_objarrGetDigitalSignatures.IsArrayPtrDifferent(ptrRetVal))
            {
                // The array object has a pointer. But it is different from current array. Creates new array.
                CIDRSObjArray<CDigitalSignature> objTmp = new CIDRSObjArray<CDigitalSignature>(ptrRetVal, true);
                m_objarrGetDigitalSignatures = objTmp;
            }
            else
            {
                // Destroy the returning object to prevent a memory leak, since it will not be used as array.
                ArrayInterface_Destroy(ptrRetVal, ref exception);

                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }

            return m_objarrGetDigitalSignatures;
        }

        internal void SetDigitalSignatures(CIDRSObjArray<CDigitalSignature> xDigitalSignatures)
        {
            idrs_exception exception = new idrs_exception();
            // As with SetBookmarks, the array wrapper must be non-null, because its handle is read
            // without a check.
            CDocumentMetadata_SetDigitalSignatures(m_classPointer, xDigitalSignatures.GetPointer(), ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        /// <summary>
        /// Same caching scheme as GetBookmarks, keyed on the attachments array pointer and stored
        /// in m_objarrGetAttachments.
        /// </summary>
        internal CIDRSObjArray<CAttachment> GetAttachments()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDocumentMetadata_GetAttachments(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Reuse the same array object if has the same array pointer.
            if (m_objarrGetAttachments == null)
            {
                // First time running function. Creates new array.
                m_objarrGetAttachments = new CIDRSObjArray<CAttachment>(ptrRetVal, true);
            }
            else if (m_objarrGetAttachments.IsArrayPtrDifferent(ptrRetVal))
            {
                // The array object has a pointer. But it is different from current array. Creates new array.
                CIDRSObjArray<CAttachment> objTmp = new CIDRSObjArray<CAttachment>(ptrRetVal, true);
                m_objarrGetAttachments = objTmp;
            }
            else
            {
                // Destroy the returning object to prevent a memory leak, since it will not be used as array.
                ArrayInterface_Destroy(ptrRetVal, ref exception);

                // A failure while freeing the duplicate handle throws before the cached wrapper is
                // returned.
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }

            return m_objarrGetAttachments;
        }

        internal void SetAttachments(CIDRSObjArray<CAttachment> argAttachmentArray)
        {
            idrs_exception exception = new idrs_exception();
            // The attachments array must be non-null, because its handle is passed as is.
            CDocumentMetadata_SetAttachments(m_classPointer, argAttachmentArray.GetPointer(), ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }


        internal WGDocumentMetadata()
        {
            WrapperGlue.SetDllImportResolver();
        }

        internal void Destroy()
        {

            // Borrowed or already destroyed objects return here before the cached arrays are
            // touched, so their caches survive a Destroy call.
            if (m_isClassPointerFromCreate == false || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }

            // Each getter's cache is disposed only if that getter was ever called; fields that are
            // still null are skipped.
            if (m_objarrGetBookmarks != null)
            {
                m_objarrGetBookmarks.Dispose();
            }
            if (m_objarrGetDigitalSignatures != null)
            {
                m_objarrGetDigitalSignatures.Dispose();
            }
            if (m_objarrGetAttachments != null)
            {
                m_objarrGetAttachments.Dispose();
            }

            idrs_exception exception = new idrs_exception();
            // The native object is freed after the caches; if this throws, the caches are already
            // disposed but m_classPointer keeps its value.
            CDocumentMetadata_Destroy(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Zeroing the handle turns later Destroy calls into no-ops.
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
            m_classPointer = ptr;
            // Adopted handles are borrowed, so Destroy will neither free them nor dispose the
            // caches.
            m_isClassPointerFromCreate = false;
        }
    }
}
