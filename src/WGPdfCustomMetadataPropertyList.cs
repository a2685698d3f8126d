/*
 * Wraps a native PDF custom-metadata property-list handle. The list can be created empty, can take
 * single properties or every entry of another list, and can be counted, indexed and cleared. Each
 * method passes the inherited handle and a fresh idrs_exception to one native call and turns a
 * nonzero ErrorCode into a CIDRSException. GetAt returns property wrappers, or null when the
 * native side marks the entry as a null object. As with the sibling wrappers, only a handle
 * obtained through a successful Create is owned, and only owned nonzero handles are destroyed.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET {
    internal class WGPdfCustomMetadataPropertyList : WrapperGlue, IDisposable {
        /// <summary>
        /// The native factory takes no arguments and returns a handle to a new list.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataPropertyList_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataPropertyList_Destroy(IntPtr argCPdfCustomMetadataPropertyList, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <summary>
        /// Adds one property by handle; null handling is decided by the native side.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataPropertyList_AddProperty(IntPtr argCPdfCustomMetadataPropertyList, IntPtr objPdfCustomMetadataProperty, ref idrs_exception pargException);

        /// <summary>
        /// Takes a second list's handle so its properties can be added into this list in one call.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataPropertyList_AddPropertyList(IntPtr argCPdfCustomMetadataPropertyList, IntPtr objPdfCustomMetadataPropertyList, ref idrs_exception pargException);

        /// <summary> 
        /// Get count properties
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern uint CPdfCustomMetadataPropertyList_GetCount(IntPtr argCPdfCustomMetadataPropertyList, ref idrs_exception pargException);

        /// <summary>
        /// Returns a raw property handle; GetAt wraps it and tests it with IsNullObject.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataPropertyList_GetAt(IntPtr argCPdfCustomMetadataPropertyList, uint uiIndex, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataPropertyList_RemoveAt(IntPtr argCPdfCustomMetadataPropertyList, uint uiIndex, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataPropertyList_RemoveAll(IntPtr argCPdfCustomMetadataPropertyList, ref idrs_exception pargException);

        /// <summary>
        ///   C Pdf Custom Metadata Property List 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataPropertyList(IntPtr ptr, bool isFromCreate = false) {
            // Installs the resolver before the handle is stored and used.
            WrapperGlue.SetDllImportResolver();
            this.m_classPointer = ptr; 
            // Without an explicit true, the list handle is borrowed and Destroy will not release
            // it.
            this.m_isClassPointerFromCreate = isFromCreate;
        } // end constructor

        /// <summary> 
        /// Create Custom Metadata Property List 
        /// </summary>
        internal IntPtr Create() {
            idrs_exception bException = new idrs_exception();
            // Ownership is dropped before the native call, so if creation fails, Destroy will not
            // act on whatever handle is stored.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPdfCustomMetadataPropertyList_Create(ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // Ownership is claimed only after the error check passes, so a successful Create is
            // the one route by which this class comes to own a list.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        } // end method CPdfCustomMetadataPropertyList_Create

        /// <summary> 
        /// Add metadata property 
        /// </summary>
        internal void AddProperty(CPdfCustomMetadataProperty objPdfCustomMetadataProperty) {
            idrs_exception bException = new idrs_exception();
            {
                // A null property becomes IntPtr.Zero; any rejection comes back from the native
                // side as CIDRSException.
                CPdfCustomMetadataPropertyList_AddProperty(m_classPointer, objPdfCustomMetadataProperty==null?IntPtr.Zero:objPdfCustomMetadataProperty.GetPointer(), ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataPropertyList_AddProperty

        /// <summary> 
        /// Add metadata property list 
        /// </summary>
        internal void AddPropertyList(CPdfCustomMetadataPropertyList objPdfCustomMetadataPropertyList) {
            idrs_exception bException = new idrs_exception();
            {
                // Only the other list's handle is passed. A null list is sent as IntPtr.Zero, and
                // the other list's wrapper and ownership flag are left unchanged.
                CPdfCustomMetadataPropertyList_AddPropertyList(m_classPointer, objPdfCustomMetadataPropertyList==null?IntPtr.Zero:objPdfCustomMetadataPropertyList.GetPointer(), ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataPropertyList_AddPropertyList

        /// <summary> 
        /// Get count properties 
        /// </summary>
        internal uint GetCount() {
            idrs_exception bException = new idrs_exception();
            // The count is unsigned, matching the uint index taken by GetAt and RemoveAt.
            uint toReturn = CPdfCustomMetadataPropertyList_GetCount(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            return toReturn;
        } // end method CPdfCustomMetadataPropertyList_GetCount

        /// <summary> 
        /// Gets Item at index 
        /// </summary>
        internal CPdfCustomMetadataProperty GetAt(uint uiIndex) {
            idrs_exception bException = new idrs_exception();
            // The index goes straight to the native side, and an out-of-range result is reported
            // only through the exception struct.
            IntPtr toReturn = CPdfCustomMetadataPropertyList_GetAt(m_classPointer, uiIndex, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // The property handle is wrapped first so the wrapper can be either returned or
            // disposed below.
            CPdfCustomMetadataProperty toReturnObj = new CPdfCustomMetadataProperty(toReturn, true);
            // An IsNullObject result of 1 means no usable property; the wrapper is disposed and
            // callers receive null.
            if (IsNullObject(toReturn) == 1) {
                toReturnObj.Dispose();
                return null;
            }
            else
                return toReturnObj;
        } // end method CPdfCustomMetadataPropertyList_GetAt

        /// <summary> 
        /// Remove Property item at given index 
        /// </summary>
        internal void RemoveAt(uint uiIndex) {
            idrs_exception bException = new idrs_exception();
            {
                // Errors such as a rejected index come back as CIDRSException.
                CPdfCustomMetadataPropertyList_RemoveAt(m_classPointer, uiIndex, ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataPropertyList_RemoveAt

        /// <summary> 
        /// Remove all properties 
        /// </summary>
        internal void RemoveAll() {
            idrs_exception bException = new idrs_exception();
            {
                // Clears entries on the native side; the list handle itself stays valid and owned.
                CPdfCustomMetadataPropertyList_RemoveAll(m_classPointer, ref bException);
                if (bException.ErrorCode != 0)
                    throw new CIDRSException(bException);
            }
        } // end method CPdfCustomMetadataPropertyList_RemoveAll

        /// <summary>
        ///   Initializes an instance of PdfCustomMetadataPropertyList class for inheritance 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataPropertyList() {
            // Only installs the resolver; a derived class must obtain a handle through Create or
            // SetPointer.
            WrapperGlue.SetDllImportResolver();
        } // end constructor

        /// <summary>
        ///   Internal method to destroy object 
        ///  
        /// </summary>
        internal void Destroy() {
            // Borrowed and already-destroyed lists return early.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
                return;
            idrs_exception bException = new idrs_exception();
            CPdfCustomMetadataPropertyList_Destroy(m_classPointer, ref bException);
            // On native failure this throws, and the handle is left in place.
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // The handle is zeroed so a second Destroy or Dispose is skipped by the guard.
            m_classPointer = IntPtr.Zero;

        } // end destructor

        /// <summary>
        /// Destroy runs first; an exception from it prevents GC.SuppressFinalize.
        /// </summary>
        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() {
            return m_classPointer;
        }

        /// <summary>
        /// Adopts a handle as borrowed, and the previously stored handle is not destroyed.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        } // end SetPointer method

    } // end WGPdfCustomMetadataPropertyList class 

} 
