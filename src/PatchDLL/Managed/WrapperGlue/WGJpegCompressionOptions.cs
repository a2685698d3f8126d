/*
 * Wraps a native JPEG compression-options object from the "idrs" library, keeping its address in
 * the inherited m_classPointer and recording in m_isClassPointerFromCreate whether this wrapper
 * made it. An instance either adopts an existing pointer through the pointer constructor or
 * SetPointer, or makes a new one with Create. Only Create marks the object as owned. Every native
 * call passes a fresh idrs_exception by reference and rethrows a nonzero ErrorCode as
 * CIDRSException. Destroy and Dispose free the native object only when it is owned, so adopted
 * pointers stay with whoever supplied them.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {
    internal class WGJpegCompressionOptions : WrapperGlue, IDisposable {

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CJpegCompressionOptions_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CJpegCompressionOptions_Destroy(IntPtr argCJpegCompressionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CJpegCompressionOptions_SetCompressionQuality(IntPtr argCJpegCompressionOptions, CompressionQuality evCompressionQuality, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern CompressionQuality CJpegCompressionOptions_GetCompressionQuality(IntPtr argCJpegCompressionOptions, ref idrs_exception pargException);


        /// <summary>
        /// Adopts an existing native pointer; pass isFromCreate as true only when this wrapper
        /// should free it on Destroy.
        /// </summary>
        internal WGJpegCompressionOptions(IntPtr ptr, bool isFromCreate = false) {
            SetDllImportResolver();
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create() {
            idrs_exception pargException = new();
            // Ownership is cleared before the native call, so if creation reports an error the
            // pointer then stored is not freed later by Destroy.
            m_isClassPointerFromCreate = false;
            m_classPointer = CJpegCompressionOptions_Create(ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            // Ownership is set only once creation has succeeded.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void SetCompressionQuality(CompressionQuality evCompressionQuality) {
            idrs_exception pargException = new();
            CJpegCompressionOptions_SetCompressionQuality(m_classPointer, evCompressionQuality, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal CompressionQuality GetCompressionQuality() {
            idrs_exception pargException = new();
            // The quality comes back as the CompressionQuality enum value chosen by the native
            // object; it is returned only if no error was reported.
            CompressionQuality result = CJpegCompressionOptions_GetCompressionQuality(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            return result;
        }

        internal WGJpegCompressionOptions() {
            SetDllImportResolver();
        }

        internal void Destroy() {
            // Adopted or already-freed pointers are skipped, which also makes a second Destroy or
            // Dispose do nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception pargException = new();
            CJpegCompressionOptions_Destroy(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U) {
                throw new CIDRSException(pargException);
            }
            // The pointer is zeroed only after a successful native destroy; if an error is thrown,
            // both the pointer and the ownership flag keep their values.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() {
            return m_classPointer;
        }

        /// <summary>
        /// A pointer set here is never owned, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = false;
        }

    }
}
