/*
 * Wraps a native progress-reporting object built from two managed callbacks: one receives
 * percentage updates and one answers whether work should stop. Create hands both delegates to the
 * native library, which can then call back into managed code while pages are processed.
 * OnPercentageUpdate and GetAbortFlag work in the other direction, calling the native object's own
 * entry points. Ownership follows m_isClassPointerFromCreate, so only a created object is freed by
 * Destroy. Native errors are rethrown as CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {
    internal class WGProgressPageProcessing : WrapperGlue, IDisposable {

        /// <summary>
        /// Native code calls this with the current percentage as an unsigned integer, using the
        /// Cdecl convention that the library's imports also use.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PtrOnPercentageUpdateFn(uint uiPercent);

        /// <summary>
        /// Returns a C-style int to native code, where zero means continue and any nonzero value
        /// means abort.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrGetAbortFlagFn();

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IProgressPageProcessing_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrOnPercentageUpdateFn ptrOnPercentageUpdateFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetAbortFlagFn ptrGetAbortFlagFn, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IProgressPageProcessing_Destroy(IntPtr argProgressPageProcessing, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IProgressPageProcessing_OnPercentageUpdate(IntPtr argIProgressPageProcessing, uint uiPercent, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IProgressPageProcessing_GetAbortFlag(IntPtr argIProgressPageProcessing, ref idrs_exception pargException);


        internal WGProgressPageProcessing() {
            SetDllImportResolver();
        }

        /// <summary>
        /// Adopts an existing native pointer; pass isFromCreate as true only when this wrapper
        /// should free it.
        /// </summary>
        internal WGProgressPageProcessing(IntPtr ptr, bool isFromCreate = false) {
            SetDllImportResolver();
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Native code holds function pointers made from these delegates. The caller must keep both
        /// delegates reachable for as long as the native object exists, or a later callback would
        /// reach a collected delegate.
        /// </summary>
        internal void Create(
          PtrOnPercentageUpdateFn ptrOnPercentageUpdateFn,
          PtrGetAbortFlagFn ptrGetAbortFlagFn) {
            idrs_exception pargException = new();
            // Ownership is cleared first, so a failed creation is never freed by Destroy.
            m_isClassPointerFromCreate = false;
            m_classPointer = IProgressPageProcessing_Create(ptrOnPercentageUpdateFn, ptrGetAbortFlagFn, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            m_isClassPointerFromCreate = true;
        }

        internal void Destroy() {
            // Only an object made by Create, and not yet freed, is destroyed.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception pargException = new();
            IProgressPageProcessing_Destroy(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U) {
                throw new CIDRSException(pargException);
            }
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends the percentage to the native object's own handler rather than calling the managed
        /// delegate directly.
        /// </summary>
        internal void OnPercentageUpdate(uint uiPercent) {
            idrs_exception pargException = new();
            IProgressPageProcessing_OnPercentageUpdate(m_classPointer, uiPercent, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// Turns the native int into a bool: 0 gives false, and any other value, such as 1 or -1,
        /// gives true.
        /// </summary>
        internal bool GetAbortFlag() {
            idrs_exception pargException = new();
            int result = IProgressPageProcessing_GetAbortFlag(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            return result != 0;
        }

    }
}
