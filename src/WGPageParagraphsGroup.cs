/*
 * Wraps a native paragraphs-group object from the idrs library, passing m_classPointer to P/Invoke
 * entry points for its bounding polygon, style, paragraph type, list style and child paragraphs.
 * Each call checks the filled idrs_exception and throws CIDRSException on a nonzero ErrorCode.
 * Getters that return objects give null when IsNullObject flags the native result. GetParagraphs
 * caches one array wrapper and frees duplicate handles. Destroy and Dispose release the native
 * group only when this wrapper owns it, and they dispose the cached paragraph array first.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {
    internal class WGPageParagraphsGroup : WrapperGlue, IDisposable {
        /// <summary>
        /// Cached paragraph array from GetParagraphs; it is replaced only when the native array
        /// pointer changes and is disposed by Destroy.
        /// </summary>
        internal CIDRSObjArray<CPageParagraph>             m_objarrGetParagraphs;
        /// <summary>
        /// Used by GetParagraphs to release a returned array handle that matches the one already
        /// cached.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraphsGroup_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_Destroy(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        /// <summary>
        /// A result of 1 means the native object is null; the getters use this to return null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraphsGroup_GetBoundingPolygon(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_SetBoundingPolygon(IntPtr argCPageParagraphsGroup, IntPtr argBoundingPolygon, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraphsGroup_GetStyle(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraphsGroup_GetParagraphs(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_SetStyle(IntPtr argCPageParagraphsGroup, IntPtr argPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_SetParagraphs(IntPtr argCPageParagraphsGroup, IntPtr xParagraphs, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ParagraphType CPageParagraphsGroup_GetParagraphType(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraphsGroup_GetParagraphListStyle(IntPtr argCPageParagraphsGroup, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_SetParagraphType(IntPtr argCPageParagraphsGroup, ParagraphType evParagraphType, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraphsGroup_SetParagraphListStyle(IntPtr argCPageParagraphsGroup, IntPtr argPageParagraphList, ref idrs_exception pargException);

        /// <summary>
        /// Ownership defaults to false, so a borrowed pointer is never freed by Destroy. Passing
        /// true hands freeing over to this wrapper. The resolver call comes before any native entry
        /// point can be reached.
        /// </summary>
        internal WGPageParagraphsGroup(IntPtr ptr, bool isFromCreate = false) {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// Ownership is set to true only once the error check passes, so a failed native create
        /// that throws leaves Destroy with nothing to free.
        /// </summary>
        internal IntPtr Create() {
            idrs_exception lException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageParagraphsGroup_Create(ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal CPolygon GetBoundingPolygon() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraphsGroup_GetBoundingPolygon(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            // Constructed first and then disposed straight away if IsNullObject returns 1, so
            // callers receive null rather than a wrapper around a null native object.
            CPolygon csRet = new CPolygon(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        internal void SetBoundingPolygon(CPolygon argBoundingPolygon) {
            idrs_exception lException = new idrs_exception();
            // Passing null clears nothing on the managed side; it is sent as IntPtr.Zero.
            CPageParagraphsGroup_SetBoundingPolygon(m_classPointer, ((argBoundingPolygon==null) ? System.IntPtr.Zero : argBoundingPolygon.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal CPageStyleParagraph GetStyle() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraphsGroup_GetStyle(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            // Same pattern as GetBoundingPolygon, with the temporary style wrapper disposed in the
            // null case.
            CPageStyleParagraph csRet = new CPageStyleParagraph(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        /// <summary>
        /// The returned handle is wrapped only when no cache exists or IsArrayPtrDifferent reports
        /// a new array; otherwise the handle is released through ArrayInterface_Destroy and the
        /// existing wrapper is returned. Callers of repeated calls may share one instance, and
        /// disposing the group disposes it too.
        /// </summary>
        internal CIDRSObjArray<CPageParagraph> GetParagraphs() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraphsGroup_GetParagraphs(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            if (m_objarrGetParagraphs == null) {
                m_objarrGetParagraphs = new CIDRSObjArray<CPageParagraph>(intptrRet, true);
            } else if (m_objarrGetParagraphs.IsArrayPtrDifferent(intptrRet)) {
                m_objarrGetParagraphs = new CIDRSObjArray<CPageParagraph>(intptrRet, true);
            } else {
                // lException is known to be zero here, because the error check above passed, so it
                // is reused.
                ArrayInterface_Destroy(intptrRet, ref lException);
                if(lException.ErrorCode != 0) {
                    throw new CIDRSException(lException);
                }
            }
            return m_objarrGetParagraphs;
        }
        internal void SetStyle(CPageStyleParagraph argPageStyleParagraph) {
            idrs_exception lException = new idrs_exception();
            CPageParagraphsGroup_SetStyle(m_classPointer, ((argPageStyleParagraph==null) ? System.IntPtr.Zero : argPageStyleParagraph.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// xParagraphs must not be null; GetPointer is called on it directly, so null raises
        /// NullReferenceException before the native call.
        /// </summary>
        internal void SetParagraphs(CIDRSObjArray<CPageParagraph> xParagraphs) {
            idrs_exception lException = new idrs_exception();
            CPageParagraphsGroup_SetParagraphs(m_classPointer, xParagraphs.GetPointer(), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal ParagraphType GetParagraphType() {
            idrs_exception lException = new idrs_exception();
            // The enum comes back by value, so there is nothing to wrap or dispose.
            ParagraphType intptrRet = CPageParagraphsGroup_GetParagraphType(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            return intptrRet;
        }
        internal CPageStyleParagraphList GetParagraphListStyle() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraphsGroup_GetParagraphListStyle(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            // A null native list style is reported as null after the wrapper is disposed.
            CPageStyleParagraphList csRet = new CPageStyleParagraphList(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        internal void SetParagraphType(ParagraphType evParagraphType) {
            idrs_exception lException = new idrs_exception();
            CPageParagraphsGroup_SetParagraphType(m_classPointer, evParagraphType, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal void SetParagraphListStyle(CPageStyleParagraphList argPageParagraphList) {
            idrs_exception lException = new idrs_exception();
            // Null is mapped to IntPtr.Zero, like the other object setters except SetParagraphs.
            CPageParagraphsGroup_SetParagraphListStyle(m_classPointer, ((argPageParagraphList==null) ? System.IntPtr.Zero : argPageParagraphList.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// No pointer is assigned here; Create or SetPointer has to supply one before other methods
        /// can use it.
        /// </summary>
        internal WGPageParagraphsGroup() {
            WrapperGlue.SetDllImportResolver();
        }
        /// <summary>
        /// Exits early for a borrowed or already-zero pointer. Otherwise the cached paragraph array
        /// is disposed, the native group is destroyed, and the pointer is zeroed so repeat calls do
        /// nothing. A reported native error throws before the zeroing.
        /// </summary>
        internal void Destroy() {
            if (!m_isClassPointerFromCreate) {
                return;
            }
            if (m_classPointer == IntPtr.Zero) {
                return;
            }
            if (m_objarrGetParagraphs != null) {
                m_objarrGetParagraphs.Dispose();
            }
            idrs_exception lException = new idrs_exception();
            CPageParagraphsGroup_Destroy(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            m_classPointer = IntPtr.Zero;
        }
        /// <summary>
        /// GC.SuppressFinalize runs only if Destroy completes without throwing.
        /// </summary>
        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer() {
            return m_classPointer;
        }
        /// <summary>
        /// Clears ownership as well, so a pointer adopted here is never freed by Destroy.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }

    }
}
