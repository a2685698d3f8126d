/*
 * Wraps native page metadata: it creates or adopts a metadata handle and reads and writes the
 * page's interactive form, original orientation and barcode list through the idrs library.
 * Ownership follows the same pattern as the other wrappers, with Create setting
 * m_isClassPointerFromCreate, SetPointer clearing it and Destroy freeing only owned handles.
 * GetBarcodes keeps the returned barcode array in m_objarrGetBarcodes so repeated calls can return
 * the same wrapper, and Destroy disposes that cache before destroying the metadata. The
 * interactive form is not cached; each GetInteractiveForm call builds a new wrapper.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// <para>Direct wrapper code for class CPageMetadata </para>
/// <para>By using this c# code directly with DLLImport</para>
/// <para>Encapsulates all DLLImport stubs</para>
/// </summary>

namespace IDRSNET
{
    #region /*---  WGPageMetadata C# code    ---*/
    internal class WGPageMetadata : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cache for GetBarcodes; null until the first call, disposed by Destroy when the metadata
        /// is owned.
        /// </summary>
        internal CIDRSObjArray<CBarcode>? m_objarrGetBarcodes;
        #region /*---  DllImport methods declaration    ---*/
        /// <summary>
        /// Releases a returned barcode array handle that GetBarcodes does not keep.
        /// </summary>
        [DllImport("idrs", EntryPoint = "ArrayInterface_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(nint pargArray, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageMetadata_Create(ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageMetadata_Destroy(nint argCPageMetadata, ref idrs_exception pargException);

        // ガベージコレクション
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(nint argCObjPtr);
        [DllImport("idrs", EntryPoint = "CPageMetadata_GetInteractiveForm", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageMetadata_GetInteractiveForm(nint argCPageMetadata, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_SetInteractiveForm", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageMetadata_SetInteractiveForm(nint argCPageMetadata, nint pobjInteractiveForm, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_SetOriginalOrientation", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageMetadata_SetOriginalOrientation(nint argCPageMetadata, PageOrientation evPageRotation, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_GetOriginalOrientation", CallingConvention = CallingConvention.Cdecl)]
        static extern PageOrientation CPageMetadata_GetOriginalOrientation(nint argCPageMetadata, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_SetBarcodes", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageMetadata_SetBarcodes(nint argCPageMetadata, nint argxBarcodes, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageMetadata_GetBarcodes", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageMetadata_GetBarcodes(nint argCPageMetadata, ref idrs_exception pargException);
        #endregion

        #region /*---  Create Destroy code    ---*/
        #region /*---  Constructor    ---*/
        /// <summary>
        /// Wraps an existing handle; with isFromCreate left false, Destroy will not free it.
        /// </summary>
        internal WGPageMetadata(IntPtr ptr, bool isFromCreate= false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        #endregion

        #region /*--- 力NXのメソッド ---*/

        // ＩＤＲＳＮＥＴ用　ＷｒａｐｐｅｒＧｌｕｅ処理-start--------------
        //wrapma: One class WG Layer code for Create
        internal nint Create()
        {
            idrs_exception  except = new idrs_exception ();
        // Cleared before the native call so a failed create leaves the stored pointer marked as
        // not owned.
        m_isClassPointerFromCreate = false;
            m_classPointer = CPageMetadata_Create(ref except);
            if (except.ErrorCode != 0) {
                throw new CIDRSException(except);
            }
            // Set only when the native create reported no error.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
#endregion
#endregion
        #region/*---  Get Set methods code    ---*/
        

        //wrapma: One class WG Layer code for GetInteractiveForm
        internal CPageInteractiveForm? GetInteractiveForm()
        {
            idrs_exception except = new idrs_exception();
            nint ptrRetObjGetInteractiveForm = CPageMetadata_GetInteractiveForm(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Each call wraps the returned handle in a new CPageInteractiveForm marked as owning
            // it, and only then checks whether the native side returned a null object.
            CPageInteractiveForm retobjGetInteractiveForm = new CPageInteractiveForm(ptrRetObjGetInteractiveForm, true);
            if (IsNullObject(ptrRetObjGetInteractiveForm) == 1) // null判定
            {
                // A null object is disposed here and reported to the caller as null.
                retobjGetInteractiveForm.Dispose();
                return null;
            } else {return retobjGetInteractiveForm;} // ここでretを返す
        }

        //wrapma: SetInteractiveForm
        internal void SetInteractiveForm(CPageInteractiveForm? pobjInteractiveForm)
        {
            idrs_exception except = new idrs_exception();
            // Passing null sends IntPtr.Zero to the native setter.
            CPageMetadata_SetInteractiveForm(m_classPointer, pobjInteractiveForm == null ? IntPtr.Zero : pobjInteractiveForm.GetPointer()    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
        }

        //wrapma: SetOriginalOrientation
        internal void SetOriginalOrientation(PageOrientation evPageRotation)
        {
            idrs_exception except = new idrs_exception();
            // The enum value is passed to the native function unchanged.
            CPageMetadata_SetOriginalOrientation(m_classPointer, evPageRotation    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
        }

        //wrapma: One class WG Layer code for GetOriginalOrientation
        internal PageOrientation GetOriginalOrientation()
        {
            idrs_exception except = new idrs_exception();
            PageOrientation nRetStateGetOriginalOrientation = CPageMetadata_GetOriginalOrientation(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            return nRetStateGetOriginalOrientation;
        }

        //wrapma: SetBarcodes
        internal void SetBarcodes(CIDRSObjArray<CBarcode> argxBarcodes)
        {
            idrs_exception except = new idrs_exception();
            // Unlike SetInteractiveForm there is no null mapping here: a null argxBarcodes throws
            // NullReferenceException before the native call. The barcode cache is not touched; the
            // next GetBarcodes asks the native side again.
            CPageMetadata_SetBarcodes(m_classPointer, argxBarcodes.GetPointer()    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
        }

        //wrapma: One class WG Layer code for GetBarcodes
        internal CIDRSObjArray<CBarcode> GetBarcodes()
        {
            idrs_exception except = new idrs_exception();
            nint ptrRetObjGetBarcodes = CPageMetadata_GetBarcodes(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Example: the first call wraps handle A as W and caches it; on a later call returning
            // handle B, a difference reported by IsArrayPtrDifferent caches and returns a new
            // wrapper over B, while no difference destroys B and returns W again.
            if (m_objarrGetBarcodes == null)
            {
                // The true argument marks the array handle as owned by the wrapper.
                m_objarrGetBarcodes = new CIDRSObjArray<CBarcode>(ptrRetObjGetBarcodes, true);
            }else if (m_objarrGetBarcodes.IsArrayPtrDifferent(ptrRetObjGetBarcodes)) {
                CIDRSObjArray<CBarcode> objarr = new CIDRSObjArray<CBarcode>(ptrRetObjGetBarcodes, true);
                m_objarrGetBarcodes = objarr;
            }
            else {
                // The handle just returned is released because the cached wrapper is returned in
                // its place.
                ArrayInterface_Destroy(ptrRetObjGetBarcodes, ref except);
                if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            }
            // The same instance may be returned across calls, and Destroy disposes it.
            return m_objarrGetBarcodes;
        }
#endregion
#region /*---  Other methods code    ---*/
#endregion
        #region /*---  Delete Dispose code    ---*/
        #region /*---  Destructor    ---*/
        internal WGPageMetadata()
        {
            WrapperGlue.SetDllImportResolver();
        }
        #endregion

        internal void Destroy()
        {
            // Unowned or already-destroyed handles return here without disposing the barcode
            // cache.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            // Only the barcode cache is disposed here; interactive form wrappers returned by
            // GetInteractiveForm are not tracked by this class.
            m_objarrGetBarcodes?.Dispose();
            idrs_exception except = new idrs_exception();
            CPageMetadata_Destroy(m_classPointer, ref except);
            // A native error throws before the pointer is zeroed, so the handle remains stored.
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            // Reached only if Destroy did not throw.
            GC.SuppressFinalize(this);
        }
        #endregion
        #region /*---  Get, Set code    ---*/
        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopting a handle clears ownership, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
        #endregion
    }
    #endregion
}
