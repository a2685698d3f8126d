/*
 * Wraps a native interactive form, giving access to its form fields and its default field style.
 * The form handle sits in m_classPointer with an ownership flag that Create sets and SetPointer
 * clears, and Destroy frees the native form only when it is owned. The field list is cached in
 * m_objarrGetFormFields across calls and is disposed by Destroy before the form itself. Every
 * native call reports failure through an idrs_exception passed by reference, turned into
 * CIDRSException on a nonzero ErrorCode.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// <para>Direct wrapper code for class CPageInteractiveForm</para>
/// <para>By using this c# code directly with DLLImport</para>
/// <para>Encapsulates all DLLImport stubs</para>
/// </summary>

namespace IDRSNET
{
    #region /*---  WGPageInteractiveForm C# code    ---*/
    internal class WGPageInteractiveForm : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Holds the wrapper last handed out by GetFormFields, or null until the first call.
        /// </summary>
        internal CIDRSObjArray<CFormField>? m_objarrGetFormFields;
        #region /*---  DllImport methods declaration    ---*/
        /// <summary>
        /// Used by GetFormFields to release a freshly returned array handle when the cached wrapper
        /// is returned instead.
        /// </summary>
        [DllImport("idrs", EntryPoint = "ArrayInterface_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(nint pargArray, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageInteractiveForm_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageInteractiveForm_Create(ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageInteractiveForm_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageInteractiveForm_Destroy(nint argCPageInteractiveForm, ref idrs_exception pargException);

        // ガベージコレクション
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(nint argCObjPtr);
        [DllImport("idrs", EntryPoint = "CPageInteractiveForm_GetFormFields", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageInteractiveForm_GetFormFields(nint argCPageInteractiveForm, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageInteractiveForm_GetDefaultFieldStyle", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageInteractiveForm_GetDefaultFieldStyle(nint argCPageInteractiveForm, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageInteractiveForm_SetDefaultFieldStyle", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageInteractiveForm_SetDefaultFieldStyle(nint argCPageInteractiveForm, nint pobjFieldStyle, ref idrs_exception pargException);
        #endregion

        #region /*---  Create Destroy code    ---*/
        #region /*---  Constructor    ---*/
        /// <summary>
        /// Wraps an existing handle; with isFromCreate left false, Destroy will not free it.
        /// </summary>
        internal WGPageInteractiveForm(IntPtr ptr, bool isFromCreate= false)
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
        // Cleared before the native create so that a failed create leaves the wrapper marked as
        // not owning m_classPointer.
        m_isClassPointerFromCreate = false;
            m_classPointer = CPageInteractiveForm_Create(ref except);
            if (except.ErrorCode != 0) {
                throw new CIDRSException(except);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
#endregion
#endregion
        #region/*---  Get Set methods code    ---*/
        

        //wrapma: One class WG Layer code for GetFormFields
        internal CIDRSObjArray<CFormField> GetFormFields()
        {
            idrs_exception except = new idrs_exception();
            nint ptrRetObjGetFormFields = CPageInteractiveForm_GetFormFields(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Three cases decide what is returned. Example: the first call wraps handle A as W and
            // caches it; on a later call returning handle B, if IsArrayPtrDifferent reports a
            // difference, a new wrapper W2 over B replaces W in the cache, otherwise B is
            // destroyed and W is returned again.
            if (m_objarrGetFormFields == null)
            {
                // The true argument marks the array handle as owned by the new wrapper.
                m_objarrGetFormFields = new CIDRSObjArray<CFormField>(ptrRetObjGetFormFields, true);
            }else if (m_objarrGetFormFields.IsArrayPtrDifferent(ptrRetObjGetFormFields)) {
                CIDRSObjArray<CFormField> objarr = new CIDRSObjArray<CFormField>(ptrRetObjGetFormFields, true);
                m_objarrGetFormFields = objarr;
            }
            else {
                // The handle just returned is released because the cached wrapper is returned in
                // its place.
                ArrayInterface_Destroy(ptrRetObjGetFormFields, ref except);
                if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            }
            return m_objarrGetFormFields;
        }

        //wrapma: One class WG Layer code for GetDefaultFieldStyle
        internal CFormFieldStyle? GetDefaultFieldStyle()
        {
            idrs_exception except = new idrs_exception();
            nint ptrRetObjGetDefaultFieldStyle = CPageInteractiveForm_GetDefaultFieldStyle(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // The wrapper is created with ownership before the null test, so in the null case it
            // can be disposed like any other owned wrapper.
            CFormFieldStyle retobjGetDefaultFieldStyle = new CFormFieldStyle(ptrRetObjGetDefaultFieldStyle, true);
            // IsNullObject returning 1 means the native side has no default style; the caller then
            // gets null instead of a wrapper.
            if (IsNullObject(ptrRetObjGetDefaultFieldStyle) == 1) // null判定
            {
                retobjGetDefaultFieldStyle.Dispose();
                return null;
            } else {return retobjGetDefaultFieldStyle;} // ここでretを返す
        }

        //wrapma: SetDefaultFieldStyle
        internal void SetDefaultFieldStyle(CFormFieldStyle? pobjFieldStyle)
        {
            idrs_exception except = new idrs_exception();
            // A null style is sent to the native setter as IntPtr.Zero.
            CPageInteractiveForm_SetDefaultFieldStyle(m_classPointer, pobjFieldStyle == null ? IntPtr.Zero : pobjFieldStyle.GetPointer()    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
        }
#endregion
#region /*---  Other methods code    ---*/
#endregion
        #region /*---  Delete Dispose code    ---*/
        #region /*---  Destructor    ---*/
        /// <summary>
        /// Holds no handle after construction; Create or SetPointer must supply one first.
        /// </summary>
        internal WGPageInteractiveForm()
        {
            WrapperGlue.SetDllImportResolver();
        }
        #endregion

        internal void Destroy()
        {
            // Unowned or already-destroyed handles return here, which also leaves the cached field
            // array undisposed.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            // The cached field array is disposed before the form it came from is destroyed.
            m_objarrGetFormFields?.Dispose();
            idrs_exception except = new idrs_exception();
            CPageInteractiveForm_Destroy(m_classPointer, ref except);
            // A native error throws before the pointer is zeroed, so the handle remains stored.
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
        #endregion
        #region /*---  Get, Set code    ---*/
        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopting a handle clears ownership, so Destroy will neither free it nor dispose the
        /// field cache.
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
