/*
 * Wraps a native paragraph object from the idrs library and forwards each call through P/Invoke
 * with the raw pointer held in m_classPointer. Every native call fills an idrs_exception, and a
 * nonzero ErrorCode becomes a CIDRSException before any result is used. Object getters wrap the
 * returned pointer and return null when the native side reports a null object, while the text-line
 * getter keeps one cached array wrapper across calls. Only a pointer from Create, or one passed in
 * with the ownership flag set, is freed by Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {
    internal class WGPageParagraph : WrapperGlue, IDisposable {
        /// <summary>
        /// Cached wrapper handed out by GetTextLines. It is reused while the native side keeps
        /// returning the same array, and Destroy disposes it before the paragraph is freed.
        /// </summary>
        internal CIDRSObjArray<CPageTextLine>             m_objarrGetTextLines;
        /// <summary>
        /// Frees a surplus array handle when GetTextLines already holds a wrapper for that same
        /// array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraph_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_Destroy(IntPtr argCPageParagraph, ref idrs_exception pargException);
        /// <summary>
        /// Returns 1 for a null native object; the getters test this after wrapping a returned
        /// pointer.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraph_GetBoundingPolygon(IntPtr argCPageParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_SetBoundingPolygon(IntPtr argCPageParagraph, IntPtr argBoundingPolygon, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraph_GetStyle(IntPtr argCPageParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraph_GetTextLines(IntPtr argCPageParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_SetStyle(IntPtr argCPageParagraph, IntPtr argStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_SetTextLines(IntPtr argCPageParagraph, IntPtr argTextLines, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ParagraphType CPageParagraph_GetParagraphType(IntPtr argCPageParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageParagraph_GetParagraphListStyle(IntPtr argCPageParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_SetParagraphType(IntPtr argCPageParagraph, ParagraphType evParagraphType, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageParagraph_SetParagraphListStyle(IntPtr argCPageParagraph, IntPtr argPageParagraphListStyle, ref idrs_exception pargException);

        /// <summary>
        /// By default the wrapper does not own the pointer, so Destroy leaves it alone unless
        /// isFromCreate is true. The import resolver is set before any P/Invoke call can run.
        /// </summary>
        internal WGPageParagraph(IntPtr ptr, bool isFromCreate = false) {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// The ownership flag is cleared before the native call so that, if an error is reported
        /// and this throws, Destroy will not try to free the result; it becomes true only after the
        /// error check passes.
        /// </summary>
        internal IntPtr Create() {
            idrs_exception lException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageParagraph_Create(ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal CPolygon GetBoundingPolygon() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraph_GetBoundingPolygon(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            // The wrapper is built before the null test. When IsNullObject reports 1 it is
            // disposed at once and null is returned instead of an object around an empty native
            // reference.
            CPolygon csRet = new CPolygon(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        internal void SetBoundingPolygon(CPolygon argBoundingPolygon) {
            idrs_exception lException = new idrs_exception();
            // A null polygon is sent to native code as IntPtr.Zero.
            CPageParagraph_SetBoundingPolygon(m_classPointer, ((argBoundingPolygon==null) ? System.IntPtr.Zero : argBoundingPolygon.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal CPageStyleParagraph GetStyle() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraph_GetStyle(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            CPageStyleParagraph csRet = new CPageStyleParagraph(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        /// <summary>
        /// Each native call returns an array handle. On the first call, or when IsArrayPtrDifferent
        /// reports a different array, a new wrapper takes that handle and replaces the cache;
        /// otherwise the new handle is freed with ArrayInterface_Destroy and the cached wrapper is
        /// returned. Repeated calls can therefore return the same instance, which is disposed when
        /// this paragraph is destroyed.
        /// </summary>
        internal CIDRSObjArray<CPageTextLine> GetTextLines() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraph_GetTextLines(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            if (m_objarrGetTextLines == null) {
                m_objarrGetTextLines = new CIDRSObjArray<CPageTextLine>(intptrRet, true);
            } else if (m_objarrGetTextLines.IsArrayPtrDifferent(intptrRet)) {
                m_objarrGetTextLines = new CIDRSObjArray<CPageTextLine>(intptrRet, true);
            } else {
                ArrayInterface_Destroy(intptrRet, ref lException);
                if(lException.ErrorCode != 0) {
                    throw new CIDRSException(lException);
                }
            }
            return m_objarrGetTextLines;
        }
        internal void SetStyle(CPageStyleParagraph argStyle) {
            idrs_exception lException = new idrs_exception();
            CPageParagraph_SetStyle(m_classPointer, ((argStyle==null) ? System.IntPtr.Zero : argStyle.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// There is no null mapping here: a null argument throws NullReferenceException at
        /// GetPointer before any native call is made.
        /// </summary>
        internal void SetTextLines(CIDRSObjArray<CPageTextLine> argTextLines) {
            idrs_exception lException = new idrs_exception();
            CPageParagraph_SetTextLines(m_classPointer, argTextLines.GetPointer(), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal ParagraphType GetParagraphType() {
            idrs_exception lException = new idrs_exception();
            ParagraphType intptrRet = CPageParagraph_GetParagraphType(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            return intptrRet;
        }
        internal CPageStyleParagraphList GetParagraphListStyle() {
            idrs_exception lException = new idrs_exception();
            IntPtr intptrRet = CPageParagraph_GetParagraphListStyle(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            // Same null handling as GetBoundingPolygon: a null native list style gives null after
            // the temporary wrapper is disposed.
            CPageStyleParagraphList csRet = new CPageStyleParagraphList(intptrRet, true);
            if (IsNullObject(intptrRet) == 1) {
                csRet.Dispose();
                return null;
            }
            return csRet;
        }
        internal void SetParagraphType(ParagraphType evParagraphType) {
            idrs_exception lException = new idrs_exception();
            CPageParagraph_SetParagraphType(m_classPointer, evParagraphType, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        internal void SetParagraphListStyle(CPageStyleParagraphList argPageParagraphListStyle) {
            idrs_exception lException = new idrs_exception();
            CPageParagraph_SetParagraphListStyle(m_classPointer, ((argPageParagraphListStyle==null) ? System.IntPtr.Zero : argPageParagraphListStyle.GetPointer()), ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
        }
        /// <summary>
        /// Sets only the import resolver and assigns no pointer, so one has to come from Create or
        /// SetPointer before the native methods have an object to act on.
        /// </summary>
        internal WGPageParagraph() {
            WrapperGlue.SetDllImportResolver();
        }
        /// <summary>
        /// Returns without doing anything unless this wrapper owns a nonzero pointer. The cached
        /// text-line array is disposed before the paragraph itself. Zeroing the pointer at the end
        /// makes a second call return early. If the native destroy reports an error, the throw
        /// comes first and leaves the pointer set.
        /// </summary>
        internal void Destroy() {
            if (!m_isClassPointerFromCreate) {
                return;
            }
            if (m_classPointer == IntPtr.Zero) {
                return;
            }
            if (m_objarrGetTextLines != null) {
                m_objarrGetTextLines.Dispose();
            }
            idrs_exception lException = new idrs_exception();
            CPageParagraph_Destroy(m_classPointer, ref lException);
            if (lException.ErrorCode != 0) {
                throw new CIDRSException(lException);
            }
            m_classPointer = IntPtr.Zero;
        }
        /// <summary>
        /// If Destroy throws, GC.SuppressFinalize is never reached.
        /// </summary>
        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer() {
            return m_classPointer;
        }
        /// <summary>
        /// Adopts the pointer without ownership, so Destroy will not free it; the pointer held
        /// before is simply replaced.
        /// </summary>
        internal void SetPointer(IntPtr ptr) {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }

    }
}
