/*
 * Wraps a native PDF custom-metadata container handle so managed code can create it by name, add
 * resources singly or as an array, read and remove them by unsigned index, and read its name.
 * Every call passes the handle in the base-class pointer field, along with an idrs_exception that
 * the native side fills in. A nonzero ErrorCode after the call becomes a CIDRSException. The
 * ownership flag is set only after Create succeeds. Destroy and Dispose free the native object
 * only while that flag is set and the handle is nonzero.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET {
    /// <summary>
    /// Holds no state of its own beyond the inherited handle and ownership flag, which every method
    /// below reads or writes.
    /// </summary>
    internal class WGPdfCustomMetadataContainer : WrapperGlue, IDisposable {
        /// <summary>
        /// Native factory; it returns the new container handle and reports failure through the ref
        /// exception struct rather than by return value.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataContainer_Create(IntPtr strContainerName, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataContainer_Destroy(IntPtr argCPdfCustomMetadataContainer, ref idrs_exception pargException);

        /// <summary>
        /// Native test used by GetAt; a result of 1 marks a returned handle as a null object on the
        /// native side.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataContainer_Add(IntPtr argCPdfCustomMetadataContainer, IntPtr pPdfCustomMetadataResource, ref idrs_exception pargException);

        /// <summary>
        /// Array form of Add: the native side receives a block of raw resource handles plus an
        /// explicit element count.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataContainer_Add2(IntPtr argCPdfCustomMetadataContainer, IntPtr[] xPdfCustomMetadataResource, uint uiResourceCount, ref idrs_exception pargException);

        /// <summary> 
        /// Get count Resources
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern uint CPdfCustomMetadataContainer_GetCount(IntPtr argCPdfCustomMetadataContainer, ref idrs_exception pargException);

        /// <summary>
        /// Returns a raw resource handle for the index; GetAt decides whether it counts as null.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataContainer_GetAt(IntPtr argCPdfCustomMetadataContainer, uint uiIndex, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataContainer_RemoveAt(IntPtr argCPdfCustomMetadataContainer, uint uiIndex, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataContainer_RemoveAll(IntPtr argCPdfCustomMetadataContainer, ref idrs_exception pargException);

        /// <summary> 
        /// Get Metadata Container name
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataContainer_GetContainerName(IntPtr argCPdfCustomMetadataContainer, ref idrs_exception pargException);

        /// <summary>
        ///   C Pdf Custom Metadata Container 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataContainer(IntPtr ptr, bool isFromCreate = false) {
            // The resolver is installed before the handle is stored, so it is in place before any
            // of the imports above is called through this instance.
            WrapperGlue.SetDllImportResolver();
            this.m_classPointer = ptr; 
            // With the default false, the wrapper only borrows ptr, and Destroy will leave the
            // native object alone.
            this.m_isClassPointerFromCreate = isFromCreate;
        } // end constructor

        internal IntPtr Create(string strContainerName) {
            // Each call starts with its own exception struct for the native side to fill; only a
            // nonzero ErrorCode afterwards is treated as failure.
            idrs_exception bException = new idrs_exception();
            // Ownership is cleared before the native call, so if creation reports an error the
            // stored handle is not treated as owned and Destroy skips it.
            m_isClassPointerFromCreate = false;
            // The using block keeps the marshalled name alive for the native call and disposes it
            // on every exit, including the throw below.
            using (WGidrs_string strContainerName_tmp = new WGidrs_string(strContainerName)) {
                m_classPointer = CPdfCustomMetadataContainer_Create(strContainerName_tmp.GetPointer(), ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
                // Ownership is claimed only after the error check passes, so reaching this line
                // means Destroy will later free this handle.
                m_isClassPointerFromCreate = true;
                return m_classPointer;
                }
        } // end method CPdfCustomMetadataContainer_Create

        /// <summary> 
        /// Add metadata Resource 
        /// </summary>
        internal void Add(CPdfCustomMetadataResource pPdfCustomMetadataResource) {
            idrs_exception bException = new idrs_exception();
            {
                // A null resource is passed as IntPtr.Zero; the native side decides whether that
                // is an error, and any error comes back as CIDRSException.
                CPdfCustomMetadataContainer_Add(m_classPointer, pPdfCustomMetadataResource==null?IntPtr.Zero:pPdfCustomMetadataResource.GetPointer(), ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataContainer_Add

        /// <summary> 
        /// Add metadata Resource Array 
        /// </summary>
        internal void Add(CPdfCustomMetadataResource[] xPdfCustomMetadataResource) {
            // Unlike the single Add, this overload does not map nulls: a null array fails at
            // Length and a null element fails at GetPointer, both before any native call.
            idrs_exception bException = new idrs_exception();
            // Builds a parallel array of handles; for example, three resources give a three-slot
            // IntPtr array and a count of 3 for the native call.
            IntPtr[] xPdfCustomMetadataResource_tmp = new IntPtr[xPdfCustomMetadataResource.Length];
            for (int iii= 0; iii < xPdfCustomMetadataResource.Length; iii++)
                xPdfCustomMetadataResource_tmp[iii] = xPdfCustomMetadataResource[iii].GetPointer();
            // The int length is cast to uint to match the native count parameter.
            CPdfCustomMetadataContainer_Add2(m_classPointer, xPdfCustomMetadataResource_tmp, (uint)xPdfCustomMetadataResource.Length, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
        } // end method CPdfCustomMetadataContainer_Add2

        /// <summary> 
        /// Get count Resources
        /// </summary>
        internal uint GetCount() {
            idrs_exception bException = new idrs_exception();
            // The count comes back as uint, the same unsigned type that GetAt and RemoveAt take as
            // their index.
            uint toReturn = CPdfCustomMetadataContainer_GetCount(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            return toReturn;
        } // end method CPdfCustomMetadataContainer_GetCount

        /// <summary> 
        /// Gets Resource at index 
        /// </summary>
        internal CPdfCustomMetadataResource GetAt(uint uiIndex) {
            idrs_exception bException = new idrs_exception();
            IntPtr toReturn = CPdfCustomMetadataContainer_GetAt(m_classPointer, uiIndex, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // The handle is wrapped before the null test so the same object can be returned or, in
            // the null case, disposed.
            CPdfCustomMetadataResource toReturnObj = new CPdfCustomMetadataResource(toReturn, true);
            // When the native side reports a null object, the wrapper is disposed and null is
            // returned, so callers must check the result for null.
            if (IsNullObject(toReturn) == 1) {
                toReturnObj.Dispose();
                return null;
            }
            else
                return toReturnObj;
        } // end method CPdfCustomMetadataContainer_GetAt

        /// <summary> 
        /// Remove Resource at given index 
        /// </summary>
        internal void RemoveAt(uint uiIndex) {
            idrs_exception bException = new idrs_exception();
            {
                // The index is passed through unchanged; range handling is left to the native
                // side, which reports failure through the exception struct.
                CPdfCustomMetadataContainer_RemoveAt(m_classPointer, uiIndex, ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataContainer_RemoveAt

        /// <summary> 
        /// Remove all Resources 
        /// </summary>
        internal void RemoveAll() {
            idrs_exception bException = new idrs_exception();
            {
                CPdfCustomMetadataContainer_RemoveAll(m_classPointer, ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataContainer_RemoveAll

        /// <summary> 
        /// Get Metadata Container name 
        /// </summary>
        internal string GetContainerName() {
            idrs_exception bException = new idrs_exception();
            // The native call returns a string handle, which is wrapped only after the error check
            // so a failed call never reaches the wrapper.
            IntPtr toReturn = CPdfCustomMetadataContainer_GetContainerName(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // GetBuffer is read inside the using block, so the managed string is produced before
            // the native string wrapper is disposed.
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataContainer_GetContainerName

        /// <summary>
        ///   Initializes an instance of PdfCustomMetadataContainer class for inheritance 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataContainer() {
            // Leaves the handle at its inherited default; a derived class must later supply one
            // through Create or SetPointer before calling the other methods.
            WrapperGlue.SetDllImportResolver();
        } // end constructor

        /// <summary>
        ///   Internal method to destroy object 
        ///  
        /// </summary>
        internal void Destroy() {
            // Borrowed or already-cleared handles return at once, which makes a second Destroy or
            // Dispose a no-op.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
                return;
            idrs_exception bException = new idrs_exception();
            CPdfCustomMetadataContainer_Destroy(m_classPointer, ref bException);
            // If the native destroy reports an error, this throws before the handle is zeroed, so
            // the handle and ownership flag keep their values.
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // Zeroing the handle is what lets the guard above skip any later call.
            m_classPointer = IntPtr.Zero;

        } // end destructor

        /// <summary>
        /// Destroy runs first; if it throws, GC.SuppressFinalize is not reached.
        /// </summary>
        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() {
            return m_classPointer;
        }

        /// <summary>
        /// Replaces the handle without destroying the previous one, and clears ownership so Destroy
        /// will not free the adopted handle.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        } // end SetPointer method

    } // end WGPdfCustomMetadataContainer class 

} 
