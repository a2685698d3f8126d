/*
 * Wraps a native IDRS table-cell object behind internal managed methods. Each method forwards to a
 * Cdecl export and turns a non-zero ErrorCode in the by-ref idrs_exception into a CIDRSException.
 * The native pointer lives in m_classPointer, and m_isClassPointerFromCreate records whether this
 * wrapper made the cell through Create and so must release it in Destroy. GetTextLines keeps the
 * last returned text-line array in m_objarrGetTextLines so repeated calls can hand back the same
 * wrapper, and Destroy disposes that cached array before destroying the cell.
 */
#pragma warning disable CS0108


using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
#pragma warning restore CS0108
    internal class WGPageTableCell : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cache of the array wrapper last returned by GetTextLines; it is reused while the native
        /// array handle stays the same, and Destroy disposes it.
        /// </summary>
        internal CIDRSObjArray<CPageTextLine> m_objarrGetTextLines;
#pragma warning disable CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        /// <summary>
        /// Releases a native array handle; GetTextLines calls it when a freshly returned handle
        /// matches the one already cached.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTableCell_Create(ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_Destroy(IntPtr argCPageTableCell, ref idrs_exception pargException);

        /// <summary>
        /// Returns 1 when the pointer refers to a null native object; GetCellStyle uses it to
        /// decide whether to return null.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CPageTableCell_GetBoundingBox(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageTableCell_GetRowIndex(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageTableCell_GetColIndex(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageTableCell_GetRowSpan(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageTableCell_GetColSpan(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTableCell_GetCellStyle(IntPtr argCPageTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTableCell_GetTextLines(IntPtr argCPageTableCell, ref idrs_exception pargException);


        /// <summary>
        /// The rectangle goes by reference, so SetBoundingBox can copy back whatever the native
        /// call leaves in the struct.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetBoundingBox(IntPtr argCPageTableCell, ref IDRS_RECT rcBoundingBox, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetRowIndex(IntPtr argCPageTableCell, int iRowIndex, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetColIndex(IntPtr argCPageTableCell, int iColIndex, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetRowSpan(IntPtr argCPageTableCell, int iRowSpan, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetColSpan(IntPtr argCPageTableCell, int iColSpan, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetCellStyle(IntPtr argCPageTableCell, IntPtr argPageStyleTableCell, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTableCell_SetTextLines(IntPtr argCPageTableCell, IntPtr argTextLines, ref idrs_exception pargException);



        /// <summary>
        /// Wraps an existing native pointer; with the default isFromCreate false, Destroy leaves
        /// the native cell alone, so pass true only when this wrapper must release it.
        /// </summary>
        internal WGPageTableCell(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create() {
            idrs_exception exc = new idrs_exception();
            // The flag is cleared before the native call, so a failed creation, which throws with
            // m_classPointer already assigned, never leads Destroy to release that pointer; it
            // turns true only after success.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageTableCell_Create(ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal CIDRSRect GetBoundingBox(){
            idrs_exception exc = new idrs_exception();

            // The native rectangle comes back by value and is wrapped in a new CIDRSRect.
            IDRS_RECT al0 = CPageTableCell_GetBoundingBox( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return new CIDRSRect(al0);
        }
        /// <summary>
        /// The index and span getters share one pattern: a fresh idrs_exception per call, and the
        /// int returned unchanged with no range check on the managed side.
        /// </summary>
        internal int GetRowIndex(){
            idrs_exception exc = new idrs_exception();

            int al0 = CPageTableCell_GetRowIndex( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal int GetColIndex(){
            idrs_exception exc = new idrs_exception();

            int al0 = CPageTableCell_GetColIndex( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal int GetRowSpan(){
            idrs_exception exc = new idrs_exception();

            int al0 = CPageTableCell_GetRowSpan( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal int GetColSpan(){
            idrs_exception exc = new idrs_exception();

            int al0 = CPageTableCell_GetColSpan( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }

        internal CPageStyleTableCell GetCellStyle()
        {
            idrs_exception exc = new idrs_exception();


            IntPtr al0 = CPageTableCell_GetCellStyle(m_classPointer, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // The wrapper is built before the null test; when IsNullObject reports 1 it is
            // disposed at once and null is returned, so callers never get a wrapper around a null
            // style.
            CPageStyleTableCell al1 = new CPageStyleTableCell(al0, true);
            if (IsNullObject(al0) == 1) {
                al1.Dispose();
                return null;
            } else {
                return al1;
            }
        }
        /// <summary>
        /// On the first call the returned handle is wrapped and cached; later calls compare each
        /// new handle with the cached wrapper's.
        /// </summary>
        internal CIDRSObjArray<CPageTextLine> GetTextLines(){
            idrs_exception exc = new idrs_exception();

            IntPtr al0 = CPageTableCell_GetTextLines( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            if (m_objarrGetTextLines == null) {
                m_objarrGetTextLines = new CIDRSObjArray<CPageTextLine>(al0,true);
            } else {
                // A different handle gets a new wrapper, which replaces the cached one and is
                // returned.
                if (m_objarrGetTextLines.IsArrayPtrDifferent(al0)) {
                    CIDRSObjArray<CPageTextLine> al1 = new CIDRSObjArray<CPageTextLine>(al0,true);
                    m_objarrGetTextLines = al1;
                } else {
                    // Same handle as the cache: the handle from this call is released and the
                    // cached wrapper is returned as before.
                    ArrayInterface_Destroy(al0,ref exc);
                    if (exc.ErrorCode != 0){
                        throw new CIDRSException(exc);
                    }
                }
            }
            return m_objarrGetTextLines;
        }
        internal void SetBoundingBox(CIDRSRect rcBoundingBox) {
            idrs_exception exc = new idrs_exception();
            // The managed rectangle is converted to the native struct. Only after a successful
            // call does Update copy the struct back into the caller's CIDRSRect; on error the
            // throw skips the copy.
            IDRS_RECT argrcBoundingBox = new IDRS_RECT(rcBoundingBox);
            CPageTableCell_SetBoundingBox(m_classPointer,ref argrcBoundingBox,ref exc);
            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            rcBoundingBox.Update(argrcBoundingBox);
        }

        /// <summary>
        /// Setters pass values through without validation; any rejection comes back through the
        /// exception struct and is thrown as CIDRSException.
        /// </summary>
        internal void SetRowIndex(int iRowIndex){
            idrs_exception exc = new idrs_exception();
            CPageTableCell_SetRowIndex(m_classPointer,iRowIndex,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal void SetColIndex(int iColIndex){
            idrs_exception exc = new idrs_exception();
            CPageTableCell_SetColIndex(m_classPointer,iColIndex,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal void SetRowSpan(int iRowSpan){
            idrs_exception exc = new idrs_exception();
            CPageTableCell_SetRowSpan(m_classPointer,iRowSpan,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal void SetColSpan(int iColSpan){
            idrs_exception exc = new idrs_exception();
            CPageTableCell_SetColSpan(m_classPointer,iColSpan,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }

        internal void SetCellStyle(CPageStyleTableCell argPageStyleTableCell) {
            idrs_exception exc = new idrs_exception();


            // A null style is sent as IntPtr.Zero; otherwise the style wrapper's pointer is
            // passed.
            IntPtr argargPageStyleTableCell = (argPageStyleTableCell == null) ? (IntPtr.Zero) : (argPageStyleTableCell.GetPointer()) ;


            CPageTableCell_SetCellStyle(m_classPointer, argargPageStyleTableCell, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }

        }
        internal void SetTextLines(CIDRSObjArray<CPageTextLine> argTextLines){
            idrs_exception exc = new idrs_exception();

            // argTextLines must not be null: GetPointer is called on it directly, unlike the
            // null-to-zero mapping in SetCellStyle, so null throws NullReferenceException before
            // the native call.
            IntPtr argargTextLines = argTextLines.GetPointer();
            CPageTableCell_SetTextLines(m_classPointer,argargTextLines,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }

#pragma warning restore CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        /// <summary>
        /// Only sets up the DLL import resolver; the pointer is left untouched until Create or
        /// SetPointer assigns it.
        /// </summary>
        internal WGPageTableCell()
        {
            SetDllImportResolver();
        }

        internal void Destroy() {
            // Only a pointer this wrapper created is released. Borrowed pointers, from the IntPtr
            // constructor with false or from SetPointer, and an already-destroyed wrapper return
            // at once, so repeated calls do nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            // The cached text-line array is disposed before the cell itself is destroyed.
            if (m_objarrGetTextLines != null) m_objarrGetTextLines.Dispose();
            idrs_exception exc = new idrs_exception();
            CPageTableCell_Destroy(m_classPointer, ref exc);
            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // Clearing the pointer marks the wrapper destroyed so a later Destroy or Dispose
            // returns early; if the native destroy reports an error, the throw comes first and the
            // pointer is kept.
            m_classPointer = IntPtr.Zero;

        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopts a pointer without ownership: the flag is cleared so Destroy will not release it.
        /// The pointer held before is simply overwritten, not released.
        /// </summary>
        internal void SetPointer(IntPtr ptr){
            m_classPointer = ptr ;
            m_isClassPointerFromCreate = false;
        }
    }
}
