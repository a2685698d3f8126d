/*
 * Wraps a native line-removal object from the "idrs" library. Create builds it for a given CIDRS
 * handle, the twelve setters push horizontal and vertical tuning values into it, and the two
 * RemoveLines overloads apply it to a CImage, either whole or within a rectangle. The native
 * address lives in the inherited m_classPointer, and m_isClassPointerFromCreate records whether
 * this wrapper made it and must free it. Every call passes a fresh idrs_exception by reference and
 * rethrows a nonzero ErrorCode as CIDRSException. Setters and RemoveLines act on whatever
 * m_classPointer holds, so Create or an adopting constructor comes first.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {
    internal class WGLineRemoval : WrapperGlue, IDisposable {

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CLineRemoval_Create(IntPtr argIDRS, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_Destroy(IntPtr argCLineRemoval, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalMinLength(IntPtr argCLineRemoval, UInt32 uiHorizontalMinLength, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalMaxThickness(IntPtr argCLineRemoval, UInt32 uiHorizontalMaxThickness, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalMaxGap(IntPtr argCLineRemoval, UInt32 uiHorizontalMaxGap, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalDilate(IntPtr argCLineRemoval, UInt32 uiHorizontalDilate, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalCleanY(IntPtr argCLineRemoval, UInt32 uiHorizontalCleanY, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetHorizontalCleanX(IntPtr argCLineRemoval, UInt32 uiHorizontalCleanX, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalMinLength(IntPtr argCLineRemoval, UInt32 uiVerticalMinLength, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalMaxThickness(IntPtr argCLineRemoval, UInt32 uiVerticalMaxThickness, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalMaxGap(IntPtr argCLineRemoval, UInt32 uiVerticalMaxGap, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalDilate(IntPtr argCLineRemoval, UInt32 uiVerticalDilate, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalCleanY(IntPtr argCLineRemoval, UInt32 uiVerticalCleanY, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_SetVerticalCleanX(IntPtr argCLineRemoval, UInt32 uiVerticalCleanX, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_RemoveLines(IntPtr argCLineRemoval, IntPtr argImage, int bRemoveHorizontalLines, int bRemoveVerticalLines, ref idrs_exception pargException);

        /// <summary>
        /// The rectangle is taken by reference, so callers pass a local IDRS_RECT copy rather than
        /// the managed CIDRSRect.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CLineRemoval_RemoveLines4(IntPtr argCLineRemoval, IntPtr argImage, ref IDRS_RECT rRectangle, int bRemoveHorizontalLines, int bRemoveVerticalLines, ref idrs_exception pargException);


        /// <summary>
        /// Adopts an existing native pointer; pass isFromCreate as true only when this wrapper
        /// should free it on Destroy.
        /// </summary>
        internal WGLineRemoval(IntPtr ptr, bool isFromCreate = false) {
            SetDllImportResolver();
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIDRS) {
            idrs_exception pargException = new();
            // Ownership is cleared before the native call, so a failed creation never leaves a
            // pointer that Destroy would free.
            m_isClassPointerFromCreate = false;
            // A null CIDRS is passed on as IntPtr.Zero rather than rejected here; any refusal
            // comes back through pargException.
            m_classPointer = CLineRemoval_Create(argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Each setter passes its UInt32 through unchanged, with no range check on the managed
        /// side. Any value the native object rejects comes back as a CIDRSException.
        /// </summary>
        internal void SetHorizontalMinLength(UInt32 uiHorizontalMinLength) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalMinLength(m_classPointer, uiHorizontalMinLength, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetHorizontalMaxThickness(UInt32 uiHorizontalMaxThickness) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalMaxThickness(m_classPointer, uiHorizontalMaxThickness, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// Setting one horizontal parameter leaves the other five untouched, so they can be set in
        /// any order.
        /// </summary>
        internal void SetHorizontalMaxGap(UInt32 uiHorizontalMaxGap) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalMaxGap(m_classPointer, uiHorizontalMaxGap, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetHorizontalDilate(UInt32 uiHorizontalDilate) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalDilate(m_classPointer, uiHorizontalDilate, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetHorizontalCleanY(UInt32 uiHorizontalCleanY) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalCleanY(m_classPointer, uiHorizontalCleanY, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetHorizontalCleanX(UInt32 uiHorizontalCleanX) {
            idrs_exception pargException = new();
            CLineRemoval_SetHorizontalCleanX(m_classPointer, uiHorizontalCleanX, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// The six vertical setters mirror the horizontal ones, one for one, and set the vertical
        /// counterpart of each parameter.
        /// </summary>
        internal void SetVerticalMinLength(UInt32 uiVerticalMinLength) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalMinLength(m_classPointer, uiVerticalMinLength, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetVerticalMaxThickness(UInt32 uiVerticalMaxThickness) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalMaxThickness(m_classPointer, uiVerticalMaxThickness, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// Vertical settings are stored apart from horizontal ones, so changing one direction does
        /// not alter the other.
        /// </summary>
        internal void SetVerticalMaxGap(UInt32 uiVerticalMaxGap) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalMaxGap(m_classPointer, uiVerticalMaxGap, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetVerticalDilate(UInt32 uiVerticalDilate) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalDilate(m_classPointer, uiVerticalDilate, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetVerticalCleanY(UInt32 uiVerticalCleanY) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalCleanY(m_classPointer, uiVerticalCleanY, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        internal void SetVerticalCleanX(UInt32 uiVerticalCleanX) {
            idrs_exception pargException = new();
            CLineRemoval_SetVerticalCleanX(m_classPointer, uiVerticalCleanX, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// The bools are marshalled as C-style ints, with true sent as 1 and false as 0, and a null
        /// image becomes IntPtr.Zero. With both flags false the native call is still made.
        /// </summary>
        internal void RemoveLines(CImage argImage, bool bRemoveHorizontalLines, bool bRemoveVerticalLines) {
            idrs_exception pargException = new();
            CLineRemoval_RemoveLines(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), bRemoveHorizontalLines ? 1 : 0, bRemoveVerticalLines ? 1 : 0, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }

        /// <summary>
        /// Works like the whole-image overload, but passes rRectangle as the area to process.
        /// </summary>
        internal void RemoveLines(CImage argImage, CIDRSRect rRectangle, bool bRemoveHorizontalLines, bool bRemoveVerticalLines) {
            idrs_exception pargException = new();
            // The CIDRSRect is copied into the interop struct IDRS_RECT so it can be passed by
            // reference. Any change native code makes lands in this copy and is not written back
            // to rRectangle.
            IDRS_RECT WGIDRSRectHelper_rRectangle = new IDRS_RECT(rRectangle);
            CLineRemoval_RemoveLines4(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref WGIDRSRectHelper_rRectangle, bRemoveHorizontalLines ? 1 : 0, bRemoveVerticalLines ? 1 : 0, ref pargException);
            if (pargException.ErrorCode != 0U)
                throw new CIDRSException(pargException);
        }


        /// <summary>
        /// Builds a wrapper with no native object; Create or SetPointer supplies one later.
        /// </summary>
        internal WGLineRemoval() {
            SetDllImportResolver();
        }

        internal void Destroy() {
            // Adopted or already-freed pointers are skipped, which makes repeated Destroy or
            // Dispose calls harmless.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception pargException = new();
            CLineRemoval_Destroy(m_classPointer, ref pargException);
            if (pargException.ErrorCode != 0U) {
                throw new CIDRSException(pargException);
            }
            // Zeroed only after a successful native destroy; if an error is thrown, the pointer
            // and ownership flag stay as they were.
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
        /// Any pointer set here is treated as borrowed, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            this.m_classPointer = ptr;
            this.m_isClassPointerFromCreate = false;
        }

    }
}
