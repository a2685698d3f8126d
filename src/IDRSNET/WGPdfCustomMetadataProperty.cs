/*
 * Wraps a native PDF custom-metadata property handle holding a name and a value, with methods to
 * create one from two strings, set and read each part, and release it. Strings go to the native
 * side through temporary WGidrs_string wrappers that live only for the duration of each call.
 * Returned strings come back as handles, and each is read through GetBuffer before its wrapper is
 * disposed. Ownership follows the same rule as the other wrappers: only a successful Create lets
 * Destroy or Dispose free the native object, and SetPointer or the pointer constructor without
 * true makes the wrapper a borrower.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET {
    internal class WGPdfCustomMetadataProperty : WrapperGlue, IDisposable {
        /// <summary>
        /// The native factory takes the name and value as marshalled string handles and returns the
        /// new property handle.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataProperty_Create(IntPtr strPropertyName, IntPtr strPropertyValue, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataProperty_Destroy(IntPtr argCPdfCustomMetadataProperty, ref idrs_exception pargException);

        /// <summary>
        /// Declared here for null-object checks on property handles; no method in this class calls
        /// it.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataProperty_SetPropertyName(IntPtr argCPdfCustomMetadataProperty, IntPtr strPropertyName, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CPdfCustomMetadataProperty_SetPropertyValue(IntPtr argCPdfCustomMetadataProperty, IntPtr strPropertyValue, ref idrs_exception pargException);

        /// <summary> 
        /// Get metadata property name 
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataProperty_GetPropertyName(IntPtr argCPdfCustomMetadataProperty, ref idrs_exception pargException);

        /// <summary> 
        /// Get metadata property value 
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CPdfCustomMetadataProperty_GetPropertyValue(IntPtr argCPdfCustomMetadataProperty, ref idrs_exception pargException);

        /// <summary>
        ///   C Pdf Custom Metadata Property 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataProperty(IntPtr ptr, bool isFromCreate = false) {
            // Installs the import resolver before storing the handle so later native calls through
            // this instance can load the library.
            WrapperGlue.SetDllImportResolver();
            this.m_classPointer = ptr; 
            // isFromCreate defaults to false, in which case Destroy leaves the native property
            // alone.
            this.m_isClassPointerFromCreate = isFromCreate;
        } // end constructor

        /// <summary> 
        /// Set metadata property name and value 
        /// </summary>
        internal IntPtr Create(string strPropertyName, string strPropertyValue) {
            idrs_exception bException = new idrs_exception();
            // Ownership is cleared first, so a failed creation leaves the stored handle unowned
            // and Destroy skips it.
            m_isClassPointerFromCreate = false;
            // The nested using blocks keep both marshalled strings alive across the single native
            // call and dispose them, value first, on any exit.
            using (WGidrs_string strPropertyName_tmp = new WGidrs_string(strPropertyName)) {
                using (WGidrs_string strPropertyValue_tmp = new WGidrs_string(strPropertyValue)) {
                    m_classPointer = CPdfCustomMetadataProperty_Create(strPropertyName_tmp.GetPointer(), strPropertyValue_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                    // Ownership is set only once the error check has passed.
                    m_isClassPointerFromCreate = true;
                    return m_classPointer;
                    }
                }
        } // end method CPdfCustomMetadataProperty_Create

        /// <summary> 
        /// Set metadata property name 
        /// </summary>
        internal void SetPropertyName(string strPropertyName) {
            idrs_exception bException = new idrs_exception();
            // The temporary name string is disposed when the block ends, whether the native call
            // succeeds or throws.
            using (WGidrs_string strPropertyName_tmp = new WGidrs_string(strPropertyName)) {
                {
                    CPdfCustomMetadataProperty_SetPropertyName(m_classPointer, strPropertyName_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                }
                }
        } // end method CPdfCustomMetadataProperty_SetPropertyName

        /// <summary> 
        /// Set metadata property value 
        /// </summary>
        internal void SetPropertyValue(string strPropertyValue) {
            idrs_exception bException = new idrs_exception();
            // Same pattern as SetPropertyName: the value is marshalled, passed, checked for error,
            // and then released.
            using (WGidrs_string strPropertyValue_tmp = new WGidrs_string(strPropertyValue)) {
                {
                    CPdfCustomMetadataProperty_SetPropertyValue(m_classPointer, strPropertyValue_tmp.GetPointer(), ref bException);
                    if (bException.ErrorCode != 0)
                        throw new CIDRSException(bException);
                }
                }
        } // end method CPdfCustomMetadataProperty_SetPropertyValue

        /// <summary> 
        /// Get metadata property name 
        /// </summary>
        internal string GetPropertyName() {
            idrs_exception bException = new idrs_exception();
            // The error is checked before the returned handle is wrapped, so a failed call never
            // wraps it.
            IntPtr toReturn = CPdfCustomMetadataProperty_GetPropertyName(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // The second constructor argument is true, unlike the setters' wrappers, because this
            // wrapper holds a handle returned by the native side. The text is read with GetBuffer
            // before the wrapper is disposed.
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataProperty_GetPropertyName

        /// <summary> 
        /// Get metadata property value 
        /// </summary>
        internal string GetPropertyValue() {
            idrs_exception bException = new idrs_exception();
            // Same flow as GetPropertyName, but for the value.
            IntPtr toReturn = CPdfCustomMetadataProperty_GetPropertyValue(m_classPointer, ref bException);
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            using (WGidrs_string toReturn_tmp = new WGidrs_string(toReturn, true)) {
                return toReturn_tmp.GetBuffer();
                }
        } // end method CPdfCustomMetadataProperty_GetPropertyValue

        /// <summary>
        ///   Initializes an instance of PdfCustomMetadataProperty class for inheritance 
        ///  
        /// </summary>
        internal WGPdfCustomMetadataProperty() {
            // Installs only the resolver; the handle keeps its inherited default until Create or
            // SetPointer sets it.
            WrapperGlue.SetDllImportResolver();
        } // end constructor

        /// <summary>
        ///   Internal method to destroy object 
        ///  
        /// </summary>
        internal void Destroy() {
            // Unowned or zero handles are skipped, so repeated Destroy or Dispose calls do nothing
            // after the first success.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
                return;
            idrs_exception bException = new idrs_exception();
            CPdfCustomMetadataProperty_Destroy(m_classPointer, ref bException);
            // A native failure throws here, before the handle is cleared, so the wrapper still
            // holds it.
            if (bException.ErrorCode != 0)
                throw new CIDRSException(bException);
            // Clearing the handle makes the guard above skip any later call.
            m_classPointer = IntPtr.Zero;

        } // end destructor

        /// <summary>
        /// If Destroy throws, finalization is not suppressed.
        /// </summary>
        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() {
            return m_classPointer;
        }

        /// <summary>
        /// Overwrites the handle without freeing the old one and marks the new handle as borrowed.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        } // end SetPointer method

    } // end WGPdfCustomMetadataProperty class 

} 
