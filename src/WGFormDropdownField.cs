/*
 * Wraps a native dropdown form field. Managed code can read and set its text value and default
 * value, its editable flag, its option items, its selected and default-selected item, its bounding
 * box and its alternate name. Each call passes a fresh idrs_exception and throws CIDRSException
 * when ErrorCode is non-zero. The option-item array is cached in m_objarrGetOptionItems across
 * calls. The cache is rebuilt only when IsArrayPtrDifferent reports a different native array, and
 * it is disposed by Destroy before the native field is freed. Selected-item getters return null
 * when the native side reports a null object. Destroy only frees a field obtained from Create or
 * from a constructor given isFromCreate true.
 */
using System.Runtime.InteropServices;
using System;


namespace IDRSNET
{
    internal class WGFormDropdownField : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached wrapper around the native option-item array, shared by successive GetOptionItems
        /// calls so they can return the same managed object. It is null until the first call.
        /// </summary>
        internal CIDRSObjArray<CFormFieldOptionItem> m_objarrGetOptionItems;

        /// <summary>
        /// Releases a native array handle. GetOptionItems uses it to drop a returned handle when
        /// the cached wrapper is kept instead.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_Destroy(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        /// <summary>
        /// Returns 1 when the given native object pointer refers to a null object. The
        /// selected-item getters use it to decide whether to hand back null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetValue(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetDefaultValue(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        /// <summary>
        /// The editable flag crosses the boundary as an int; non-zero reads as true and true is
        /// sent as 1.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormDropdownField_GetEditable(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetOptionItems(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetSelectedItem(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetDefaultSelectedItem(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CFormDropdownField_GetBoundingBox(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormDropdownField_GetAlternateName(IntPtr argCFormDropdownField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetValue(IntPtr argCFormDropdownField, IntPtr argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetDefaultValue(IntPtr argCFormDropdownField, IntPtr argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetEditable(IntPtr argCFormDropdownField, int bValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetSelectedItem(IntPtr argCFormDropdownField, IntPtr argOptionItem ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetDefaultSelectedItem(IntPtr argCFormDropdownField, IntPtr argOptionItem ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetBoundingBox(IntPtr argCFormDropdownField, ref IDRS_RECT stBoundingBox ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormDropdownField_SetAlternateName(IntPtr argCFormDropdownField, IntPtr strAlternateName ,ref idrs_exception pargException);

        /// <summary>
        /// Adopts a native pointer. Unless isFromCreate is true, Destroy neither frees it nor
        /// disposes the option-item cache.
        /// </summary>
        internal WGFormDropdownField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// Ownership is switched off for the duration of the native call and switched on only after
        /// the error check. A failed creation therefore cannot lead Destroy to free an unowned
        /// value.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormDropdownField_Create(ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal string GetValue()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormDropdownField_GetValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            using (WGidrs_string miargout_2 = new WGidrs_string(miargout_, true))
            {
                string argout = miargout_2.GetBuffer();
                return argout;
            }
        }

        internal string GetDefaultValue()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormDropdownField_GetDefaultValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            using (WGidrs_string miargout_2 = new WGidrs_string(miargout_, true))
            {
                string argout = miargout_2.GetBuffer();
                return argout;
            }
        }

        internal Boolean GetEditable()
        {
            idrs_exception exp = new idrs_exception();
            int argout = CFormDropdownField_GetEditable(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            return argout != 0;
        }

        internal CIDRSObjArray<CFormFieldOptionItem> GetOptionItems()
        {
            idrs_exception exp = new idrs_exception();
            // Each call asks the native side for the array again, so a handle is returned on every
            // call even when nothing has changed.
            IntPtr miargout_OptionItems = CFormDropdownField_GetOptionItems(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // First call: the returned handle is wrapped and stored as the cache.
            if (m_objarrGetOptionItems == null)
            {
                m_objarrGetOptionItems = new CIDRSObjArray<CFormFieldOptionItem>(miargout_OptionItems, true);
            }
            else if (m_objarrGetOptionItems.IsArrayPtrDifferent(miargout_OptionItems))
            {
                m_objarrGetOptionItems = null;
                m_objarrGetOptionItems = new CIDRSObjArray<CFormFieldOptionItem>(miargout_OptionItems, true);
            }
            else
            {
                // Same array as the cached wrapper already holds: the extra handle from this call
                // is released and the existing wrapper is returned. The earlier error check
                // guarantees exp still has a zero ErrorCode, so it can be reused here.
                ArrayInterface_Destroy(miargout_OptionItems ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
            return m_objarrGetOptionItems;
        }

        internal CFormFieldOptionItem GetSelectedItem()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormDropdownField_GetSelectedItem(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // The pointer is wrapped before the null check. When IsNullObject returns 1, the
            // wrapper is disposed and null is returned, so callers must handle a null
            // CFormFieldOptionItem.
            CFormFieldOptionItem argout = new CFormFieldOptionItem(miargout_, true);
            if (IsNullObject(miargout_) == 1) { argout.Dispose(); argout = null; }
            return argout;
        }

        internal CFormFieldOptionItem GetDefaultSelectedItem()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormDropdownField_GetDefaultSelectedItem(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // Same handling as GetSelectedItem: a null native object becomes a null return after
            // its wrapper is disposed.
            CFormFieldOptionItem argout = new CFormFieldOptionItem(miargout_, true);
            if (IsNullObject(miargout_) == 1) { argout.Dispose(); argout = null; }
            return argout;
        }

        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception exp = new idrs_exception();
            IDRS_RECT miargout_stBoundingBox = CFormDropdownField_GetBoundingBox(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // Each call builds a new CIDRSRect from the IDRS_RECT returned by value, so changing
            // the result does not change the field until SetBoundingBox is called.
            CIDRSRect argout = new CIDRSRect(miargout_stBoundingBox);
            return argout;
        }

        internal string GetAlternateName()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_strAlternateName = CFormDropdownField_GetAlternateName(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // The native string is read with GetBuffer inside the using block, so the text is
            // taken before the wrapper is disposed.
            using (WGidrs_string miargout_strAlternateName2 = new WGidrs_string(miargout_strAlternateName, true))
            {
                string argout = miargout_strAlternateName2.GetBuffer();
                return argout;
            }
        }

        internal void SetValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            // The WGidrs_string created from the managed value lives only for this block; the
            // native call and its error check both run inside it.
            using (WGidrs_string wgint_argValue = new WGidrs_string(argValue))
            {
                CFormDropdownField_SetValue(m_classPointer, wgint_argValue.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        internal void SetDefaultValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            using (WGidrs_string wgint_argValue = new WGidrs_string(argValue))
            {
                CFormDropdownField_SetDefaultValue(m_classPointer, wgint_argValue.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        internal void SetEditable(Boolean bValue)
        {
            idrs_exception exp = new idrs_exception();
            CFormDropdownField_SetEditable(m_classPointer, (bValue) ? 1 : 0 ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception exp = new idrs_exception();
            // A null item is sent as IntPtr.Zero; otherwise the item's own native pointer is
            // passed. How the native side treats a zero pointer is up to it, and any error comes
            // back as a thrown CIDRSException.
            CFormDropdownField_SetSelectedItem(m_classPointer, argOptionItem == null ? IntPtr.Zero : argOptionItem.GetPointer() ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetDefaultSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception exp = new idrs_exception();
            CFormDropdownField_SetDefaultSelectedItem(m_classPointer, argOptionItem == null ? IntPtr.Zero : argOptionItem.GetPointer() ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception exp = new idrs_exception();
            // The caller's rectangle goes out as a by-reference struct. After a successful call,
            // Update copies the struct back into the caller's CIDRSRect. On failure the exception
            // is thrown before Update, leaving the caller's object unchanged.
            IDRS_RECT instBoundingBox = new IDRS_RECT(stBoundingBox);
            CFormDropdownField_SetBoundingBox(m_classPointer, ref instBoundingBox ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            stBoundingBox.Update(instBoundingBox);
        }

        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception exp = new idrs_exception();
            using (WGidrs_string wgint_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormDropdownField_SetAlternateName(m_classPointer, wgint_strAlternateName.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        /// <summary>
        /// Leaves the pointer as WrapperGlue initialises it. Create or SetPointer must provide the
        /// native object before other calls.
        /// </summary>
        internal WGFormDropdownField()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // An unowned or already released field returns here. Its cached option-item wrapper is
            // then left alone as well.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) { return; }

            // The cached option-item wrapper is disposed before the native field is destroyed.
            if (m_objarrGetOptionItems != null) { m_objarrGetOptionItems.Dispose();  }

            idrs_exception exp = new idrs_exception();
            CFormDropdownField_Destroy(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // Zeroed only after a successful native destroy, so a second Destroy or Dispose
            // returns at the first check.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // If Destroy throws, GC.SuppressFinalize is not reached.
            Destroy();
            GC.SuppressFinalize(this);

        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Marks the new pointer as not owned, so Destroy will neither free it nor dispose the
        /// option-item cache.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
