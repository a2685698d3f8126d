/*
 * Wraps a native PDF custom-metadata resource handle that this class neither creates nor destroys.
 * Handles arrive only through the pointer constructor or SetPointer, for example from the
 * container's GetAt. The methods set and read the namespace prefix, namespace name and
 * description, and read the resource's type. Each call marshals any string argument into a
 * temporary WGidrs_string, passes the inherited handle, and turns a nonzero ErrorCode into a
 * CIDRSException. Returned strings are read through GetBuffer before their wrapper is disposed.
 * Dispose makes no native call, so lifetime of the native resource is left to whatever produced
 * the handle.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET {
    /// <summary>
    /// Only the inherited handle and flag are used; since there is no Destroy, the ownership flag
    /// has no effect on release in this class.
    /// </summary>
    internal class WGPdfCustomMetadataResource : WrapperGlue, IDisposable {
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <summary>
        /// Setter imports take the resource handle plus one marshalled string; the matching getters
        /// return a string handle.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataResource_SetNamespacePrefix(IntPtr argCPdfCustomMetadataResource, IntPtr strPrefix, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataResource_GetNamespacePrefix(IntPtr argCPdfCustomMetadataResource, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataResource_SetNamespaceName(IntPtr argCPdfCustomMetadataResource, IntPtr strNamespaceName, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataResource_GetNamespaceName(IntPtr argCPdfCustomMetadataResource, ref idrs_exception pargException);

        /// <summary> 
        /// Set namespace ex.. product, issuer, subject, namespace_short_prefix, corresponding namespace. ex.. http://x.iso.org/share/abcde/1.0 
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataResource_SetNamespace(IntPtr argCPdfCustomMetadataResource, IntPtr strPrefix, IntPtr strNamespaceName, ref idrs_exception pargException);

        /// <summary>
        /// Description is stored and read through the same string-handle pattern as the namespace
        /// parts.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataResource_SetDescription(IntPtr argCPdfCustomMetadataResource, IntPtr strDescription, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataResource_GetDescription(IntPtr argCPdfCustomMetadataResource, ref idrs_exception pargException);

        /// <summary> 
        /// Get Associated Type for the resource 
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern PdfCustomMetadataResourceType CPdfCustomMetadataResource_GetPdfCustomMetadataType(IntPtr argCPdfCustomMetadataResource, ref idrs_exception pargException);

        /// <summary>
        ///   C Pdf Custom Metadata Resource 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataResource(IntPtr ptr, bool isFromCreate = false) {
            // Installs the import resolver before the handle is stored and used in native calls.
            WrapperGlue.SetDllImportResolver();
            this.m_classPointer = ptr; 
            // The flag is recorded as given, but nothing here frees the handle either way.
            this.m_isClassPointerFromCreate = isFromCreate;
        } // end constructor

        internal void SetNamespacePrefix(string strPrefix) {
            idrs_exception bException = new idrs_exception();
            // The marshalled prefix lives only for this using block, which also disposes it when
            // the error check throws.
            using (WGidrs_string strPrefix_tmp = new WGidrs_string(strPrefix)) {
                {
                    CPdfCustomMetadataResource_SetNamespacePrefix(m_classPointer, strPrefix_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                }
                }
        } // end method CPdfCustomMetadataResource_SetNamespacePrefix

        internal string GetNamespacePrefix() {
            idrs_exception bException = new idrs_exception();
            // The error check comes before wrapping, so a failed call never wraps its return
            // value.
            IntPtr toReturn = CPdfCustomMetadataResource_GetNamespacePrefix(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // The second argument true marks the wrapper as holding a returned handle. The text is
            // copied out by GetBuffer before the block disposes the wrapper.
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataResource_GetNamespacePrefix

        internal void SetNamespaceName(string strNamespaceName) {
            idrs_exception bException = new idrs_exception();
            using (WGidrs_string strNamespaceName_tmp = new WGidrs_string(strNamespaceName)) {
                {
                    // Sets only the namespace name; SetNamespace below sets prefix and name
                    // together.
                    CPdfCustomMetadataResource_SetNamespaceName(m_classPointer, strNamespaceName_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                }
                }
        } // end method CPdfCustomMetadataResource_SetNamespaceName

        internal string GetNamespaceName() {
            idrs_exception bException = new idrs_exception();
            // Read path for the namespace name, mirroring GetNamespacePrefix.
            IntPtr toReturn = CPdfCustomMetadataResource_GetNamespaceName(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataResource_GetNamespaceName

        /// <summary> 
        /// Set namespace ex.. product, issuer, subject, namespace_short_prefix, corresponding namespace. ex.. http://x.iso.org/share/abcde/1.0 
        /// </summary>
        internal void SetNamespace(string strPrefix, string strNamespaceName) {
            // Prefix and name go to the native side in a single call rather than through the two
            // separate setters.
            idrs_exception bException = new idrs_exception();
            using (WGidrs_string strPrefix_tmp = new WGidrs_string(strPrefix)) {
                // Both marshalled strings stay alive across the native call because the usings are
                // nested; the inner one is disposed first.
                using (WGidrs_string strNamespaceName_tmp = new WGidrs_string(strNamespaceName)) {
                    {
                        CPdfCustomMetadataResource_SetNamespace(m_classPointer, strPrefix_tmp.GetPointer(), strNamespaceName_tmp.GetPointer(), ref bException);
                        if (bException.ErrorCode != 0)
                            throw new CIDRSException(bException);
                    }
                    }
                }
        } // end method CPdfCustomMetadataResource_SetNamespace

        internal void SetDescription(string strDescription) {
            idrs_exception bException = new idrs_exception();
            using (WGidrs_string strDescription_tmp = new WGidrs_string(strDescription)) {
                {
                    // Description text follows the same marshal, call, check and dispose order.
                    CPdfCustomMetadataResource_SetDescription(m_classPointer, strDescription_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                }
                }
        } // end method CPdfCustomMetadataResource_SetDescription

        internal string GetDescription() {
            idrs_exception bException = new idrs_exception();
            // The returned description handle is read the same way as the namespace getters.
            IntPtr toReturn = CPdfCustomMetadataResource_GetDescription(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataResource_GetDescription

        /// <summary> 
        /// Get Associated Type for the resource 
        /// </summary>
        internal PdfCustomMetadataResourceType GetPdfCustomMetadataType() {
            idrs_exception bException = new idrs_exception();
            // The native enum value is returned as-is once the error code is zero; no range check
            // is made on it here.
            PdfCustomMetadataResourceType toReturn = CPdfCustomMetadataResource_GetPdfCustomMetadataType(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            return toReturn;
        } // end method CPdfCustomMetadataResource_GetPdfCustomMetadataType

        /// <summary>
        ///   Initializes an instance of PdfCustomMetadataResource class for inheritance 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataResource() {
            // Only the resolver is set, leaving the handle at its inherited default until
            // SetPointer supplies one.
            WrapperGlue.SetDllImportResolver();
        } // end constructor

        /// <summary>
        /// Releases nothing native and leaves the handle unchanged; it only suppresses
        /// finalization.
        /// </summary>
        public void Dispose() {
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() {
            return m_classPointer;
        }

        /// <summary>
        /// Replaces the handle and marks it as borrowed; no native call is made for the old one.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        } // end SetPointer method

    } // end WGPdfCustomMetadataResource class 

} 
