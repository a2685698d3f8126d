/*
 * Wraps a native stream factory built from two managed callbacks: one produces a stream pointer
 * and one closes a given stream pointer. Create registers both delegates with the native library.
 * CreateStream asks the native factory for a stream and returns the pointer wrapped as a managed
 * Stream through WGStreamImplement. CloseStream wraps a managed Stream in a WGByteStreamHelper
 * just long enough to pass its native pointer back. Ownership and error handling follow the same
 * pattern as the other wrappers: only a created object is freed, and nonzero error codes become
 * CIDRSException.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace IDRSNET {
    internal class WGStreamFactory : WrapperGlue, IDisposable {

        /// <summary>
        /// Returns a native stream pointer to the library; the callback decides which stream object
        /// it points at.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr PtrCreateStreamFn();

        /// <summary>
        /// Receives the stream pointer that native code is finished with.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PtrCloseStreamFn(IntPtr pStream);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IStreamFactory_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrCreateStreamFn ptrCreateStreamFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrCloseStreamFn ptrCloseStreamFn, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IStreamFactory_Destroy(IntPtr argStreamFactory, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IStreamFactory_CreateStream(IntPtr argIStreamFactory, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IStreamFactory_CloseStream(IntPtr argIStreamFactory, IntPtr pStream, ref idrs_exception pargException);


        internal WGStreamFactory() {
            SetDllImportResolver();
        }

        /// <summary>
        /// Adopts an existing native pointer; pass isFromCreate as true only when this wrapper
        /// should free it.
        /// </summary>
        internal WGStreamFactory(IntPtr ptr, bool isFromCreate = false) {
            SetDllImportResolver();
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Native code keeps function pointers made from these delegates, so the caller must keep
        /// both reachable for the native object's whole lifetime.
        /// </summary>
        internal void Create(
          PtrCreateStreamFn ptrCreateStreamFn,
          PtrCloseStreamFn ptrCloseStreamFn) {
            idrs_exception pargException = new();
            m_isClassPointerFromCreate = false;
            m_classPointer = IStreamFactory_Create(ptrCreateStreamFn, ptrCloseStreamFn, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            m_isClassPointerFromCreate = true;
        }

        internal void Destroy() {
            // Adopted or already-freed pointers are skipped, so repeated calls do nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception pargException = new();
            IStreamFactory_Destroy(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U) {
                throw new CIDRSException(pargException);
            }
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal Stream CreateStream() {
            idrs_exception pargException = new();
            IntPtr pStream = IStreamFactory_CreateStream(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            // The raw pointer from the factory is handed to WGStreamImplement, which then presents
            // it as a Stream.
            return new WGStreamImplement(pStream);
        }

        internal void CloseStream(Stream pStream) {
            // The using block disposes the helper once the native call returns, so its pointer is
            // valid only during IStreamFactory_CloseStream.
            using (WGByteStreamHelper WGStreamHelper_pStream = new WGByteStreamHelper(pStream)) {
                idrs_exception pargException = new();
                IStreamFactory_CloseStream(m_classPointer, WGStreamHelper_pStream.GetPointer(), ref pargException);
                if (pargException.ErrorCode != 0U)
                    throw new CIDRSException(pargException);
                // Keeps the helper reachable until after the native call, so it cannot be
                // collected while native code still uses its pointer.
                GC.KeepAlive(WGStreamHelper_pStream);
            }
        }

    }
}
