/*
 * Wraps a native list-box form field from the "idrs" library through P/Invoke and exposes its
 * options, current and default selections, multi-select flag, bounding box and alternate name.
 * Every method passes the inherited m_classPointer and an idrs_exception struct to the native
 * call, then throws CIDRSException when the returned ErrorCode is nonzero. The three item-array
 * getters share one caching pattern: they keep a CIDRSObjArray per kind and replace it only when
 * the native side hands back a different array pointer. m_isClassPointerFromCreate decides
 * ownership: Destroy frees the native field and the cached arrays only when this wrapper created
 * the field or was told it owns it. SetDllImportResolver runs in both constructors, before any
 * native call can be made.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Holds no native pointer of its own: m_classPointer, m_isClassPointerFromCreate and
    /// SetDllImportResolver are inherited members, and every native call below goes through that
    /// pointer.
    /// </summary>
    internal class WGFormListBoxField : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached wrapper returned by GetOptionItems; it stays null until the first call and is
        /// disposed by Destroy only when this instance owns the native field.
        /// </summary>
        internal CIDRSObjArray<CFormFieldOptionItem> m_objarrGetOptionItems;
        /// <summary>
        /// Cached wrapper returned by GetSelectedItems, following the same lifetime rules as the
        /// option-items cache.
        /// </summary>
        internal CIDRSObjArray<CFormFieldOptionItem> m_objarrGetSelectedItems;
        /// <summary>
        /// Cached wrapper returned by GetDefaultSelectedItems, following the same lifetime rules as
        /// the other two caches.
        /// </summary>
        internal CIDRSObjArray<CFormFieldOptionItem> m_objarrGetDefaultSelectedItems;
        
        /// <summary>
        /// Releases a native array handle that a getter received but did not wrap, because the
        /// cache already wraps the same array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormListBoxField_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_Destroy(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormListBoxField_GetOptionItems(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormListBoxField_GetSelectedItems(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormListBoxField_GetDefaultSelectedItems(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 CFormListBoxField_GetMultiSelect(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        /// <summary>
        /// The native side returns the rectangle struct by value, so no native memory needs to be
        /// freed afterwards.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_RECT CFormListBoxField_GetBoundingBox(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormListBoxField_GetAlternateName(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_SetSelectedItem(IntPtr argCFormListBoxField, IntPtr argOptionItem, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_SetDefaultSelectedItem(IntPtr argCFormListBoxField, IntPtr argOptionItem, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_RemoveSelectedItem(IntPtr argCFormListBoxField, IntPtr argOptionItem, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_RemoveDefaultSelectedItem(IntPtr argCFormListBoxField, IntPtr argOptionItem, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_ResetSelectedItems(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_ResetDefaultSelectedItems(IntPtr argCFormListBoxField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_SetMultiSelect(IntPtr argCFormListBoxField, Int32 argValue, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_SetBoundingBox(IntPtr argCFormListBoxField, ref IDRS_RECT stBoundingBox, ref idrs_exception pargException);
        /// <summary>
        /// Takes a native string pointer, which SetAlternateName builds from a WGidrs_string.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormListBoxField_SetAlternateName(IntPtr argCFormListBoxField, IntPtr strAlternateName, ref idrs_exception pargException);
        /// <summary>
        /// Wraps an existing native pointer; with the default isFromCreate of false, Destroy will
        /// not free it, so whoever supplied the pointer keeps responsibility for it.
        /// </summary>
        internal WGFormListBoxField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        // Description:
        //    creates a new empty CFormListBoxField
        // Return:
        //    (c# pointer) class pointer
        internal IntPtr Create()
        {
            idrs_exception err = new idrs_exception();
            // Ownership is cleared before the native call, so if creation fails and throws, a
            // later Destroy skips whatever value m_classPointer received.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormListBoxField_Create(ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // Ownership is marked only after the error check has passed.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        // Description:
        //    Gets all the available options for the ListBox field
        // Return:
        //    (array of c# pointers) An array instance containing CFormFieldOptionItems.
        internal CIDRSObjArray<CFormFieldOptionItem> GetOptionItems()
        {
            idrs_exception err = new idrs_exception();
            IntPtr retVal = CFormListBoxField_GetOptionItems(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // On the first call there is nothing cached, so the returned array handle is wrapped
            // directly.
            if (m_objarrGetOptionItems == null)
            {
                m_objarrGetOptionItems = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
            }
            else
            {
                // A different pointer means the native side produced another array, so a fresh
                // wrapper replaces the cached one.
                if (m_objarrGetOptionItems.IsArrayPtrDifferent(retVal))
                {
                    CIDRSObjArray<CFormFieldOptionItem> retvaltmp = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
                    m_objarrGetOptionItems = retvaltmp;                    
                }
                else
                {
                    // The same array is already wrapped, so the extra handle is released. As a
                    // result, two calls in a row that get the same pointer both return the
                    // identical CIDRSObjArray instance.
                    ArrayInterface_Destroy(retVal, ref err);
                    if (err.ErrorCode != 0)
                    {
                        throw new CIDRSException(err);
                    }
                }
            }
            // Callers get the cached instance itself, so a later call to this method can swap what
            // this field refers to.
            return m_objarrGetOptionItems;
        }

        // Description:
        //    Gets the options currently selected for the ListBox field
        // Return:
        //    (array of c# pointers) An array instance containing CFormFieldOptionItems.
        internal CIDRSObjArray<CFormFieldOptionItem> GetSelectedItems()
        {
            idrs_exception err = new idrs_exception();
            // Same caching pattern as GetOptionItems, applied to the current selection.
            IntPtr retVal = CFormListBoxField_GetSelectedItems(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            if (m_objarrGetSelectedItems == null)
            {
                m_objarrGetSelectedItems = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
            }
            else
            {
                // A changed pointer, for example after SetSelectedItem or ResetSelectedItems
                // alters the selection on the native side, leads to a new wrapper; an unchanged
                // pointer keeps the old wrapper.
                if (m_objarrGetSelectedItems.IsArrayPtrDifferent(retVal))
                {
                    CIDRSObjArray<CFormFieldOptionItem> retvaltmp = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
                    m_objarrGetSelectedItems = retvaltmp;                    
                }
                else
                {
                    ArrayInterface_Destroy(retVal, ref err);
                    if (err.ErrorCode != 0)
                    {
                        throw new CIDRSException(err);
                    }
                }
            }
            return m_objarrGetSelectedItems;
        }

        // Description:
        //    Gets the options that are selected by default for the ListBox field
        // Return:
        //    (array of c# pointers) An array instance containing CFormFieldOptionItems.
        internal CIDRSObjArray<CFormFieldOptionItem> GetDefaultSelectedItems()
        {
            idrs_exception err = new idrs_exception();
            // Same caching pattern as GetOptionItems, applied to the default selection.
            IntPtr retVal = CFormListBoxField_GetDefaultSelectedItems(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            if (m_objarrGetDefaultSelectedItems == null)
            {
                m_objarrGetDefaultSelectedItems = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
            }
            else
            {
                // A changed pointer replaces the cached wrapper; otherwise the duplicate handle is
                // freed below and the cache is kept.
                if (m_objarrGetDefaultSelectedItems.IsArrayPtrDifferent(retVal))
                {
                    CIDRSObjArray<CFormFieldOptionItem> retvaltmp = new CIDRSObjArray<CFormFieldOptionItem>(retVal, true);
                    m_objarrGetDefaultSelectedItems = retvaltmp;                    
                }
                else
                {
                    ArrayInterface_Destroy(retVal, ref err);
                    if (err.ErrorCode != 0)
                    {
                        throw new CIDRSException(err);
                    }
                }
            }
            return m_objarrGetDefaultSelectedItems;
        }

        // Description:
        //    Gets information about whether multiple selections are allowed in the ListBox.
        // Return:
        //    (C# Boolean value) True if multiple options can be selected, false otherwise.
        internal Boolean GetMultiSelect()
        {
            idrs_exception err = new idrs_exception();
            Int32 retVal = CFormListBoxField_GetMultiSelect(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // Any nonzero native value maps to true, so both 1 and -1 read as multi-select
            // enabled.
            return ((retVal == 0)?false:true);
        }

        // Description:
        //    Gets the bounding box for this CFormListBoxField.
        // Return:
        //    (CIDRSRect) Rectangle defining the widget's bounding box on its page
        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception err = new idrs_exception();
            IDRS_RECT retVal = CFormListBoxField_GetBoundingBox(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // Converts the native struct into the managed rectangle type handed back to callers.
            return new CIDRSRect(retVal);
        }

        // Description:
        //    Gets the human-readable field name (as opposed to the one used during (de)serialization).
        // Return:
        //    (C# string) Human-readable field name.
        internal String GetAlternateName()
        {
            WGidrs_string retValStr;
            idrs_exception err = new idrs_exception();
            IntPtr retVal = CFormListBoxField_GetAlternateName(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // The using block disposes the native string wrapper after GetBuffer has produced the
            // managed string that is returned.
            using (retValStr = new WGidrs_string(retVal, true))
            {
                return retValStr.GetBuffer();
            }
        }

        // Description:
        //    Select the given option.  The item must be present in the option list.
        // Parameters:
        //    argOptionItem: (CFormFieldOptionItem) The item to select.
        // Exceptions:
        //    CIDRSException 
        internal void SetSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception err = new idrs_exception();
            // A null item is passed to the native side as IntPtr.Zero; otherwise the item's own
            // native pointer is passed.
            CFormListBoxField_SetSelectedItem(m_classPointer, argOptionItem==null?IntPtr.Zero:argOptionItem.GetPointer(), ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    sets this as items that are selected by default.
        // Parameters:
        //    argOptionItem: (CFormFieldOptionItem) The item to select.
        // Exceptions:
        //    CIDRSException 
        internal void SetDefaultSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception err = new idrs_exception();
            // Uses the same null-to-IntPtr.Zero mapping as SetSelectedItem, but targets the
            // default selection.
            CFormListBoxField_SetDefaultSelectedItem(m_classPointer, argOptionItem==null?IntPtr.Zero:argOptionItem.GetPointer(), ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Unselect the given option.  The item must be present in the option list.
        // Parameters:
        //    argOptionItem: (CFormFieldOptionItem) The item to un-select.
        // Exceptions:
        //    CIDRSException 
        internal void RemoveSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception err = new idrs_exception();
            // Uses the same null mapping; any error reported by the native side surfaces as
            // CIDRSException.
            CFormListBoxField_RemoveSelectedItem(m_classPointer, argOptionItem==null?IntPtr.Zero:argOptionItem.GetPointer(), ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Remove the given option from the default selections.
        // Parameters:
        //    argOptionItem: (CFormFieldOptionItem) The item to un-select.
        // Exceptions:
        //    CIDRSException 
        internal void RemoveDefaultSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            idrs_exception err = new idrs_exception();
            // Uses the same null mapping, acting on the default selection.
            CFormListBoxField_RemoveDefaultSelectedItem(m_classPointer, argOptionItem==null?IntPtr.Zero:argOptionItem.GetPointer(), ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Clear all existing selections
        // Exceptions:
        //    CIDRSException 
        internal void ResetSelectedItems()
        {
            idrs_exception err = new idrs_exception();
            // Acts on the native current selection; the cached selection wrapper is refreshed only
            // on the next GetSelectedItems call.
            CFormListBoxField_ResetSelectedItems(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Clear all existing default selections
        // Exceptions:
        //    CIDRSException 
        internal void ResetDefaultSelectedItems()
        {
            idrs_exception err = new idrs_exception();
            // Acts on the native default selection; the cached default-selection wrapper is
            // refreshed only on the next GetDefaultSelectedItems call.
            CFormListBoxField_ResetDefaultSelectedItems(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Sets whether multiple selections are allowed in the ListBox.
        // Parameters:
        //    argValue: (C# Boolean) True if multiple options are to be allowed, false otherwise.
        // Exceptions:
        //    CIDRSException 
        internal void SetMultiSelect(Boolean argValue)
        {
            idrs_exception err = new idrs_exception();
            // The Boolean is marshalled as an Int32, with true sent as 1 and false as 0.
            CFormListBoxField_SetMultiSelect(m_classPointer, argValue?1:0, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Sets the bounding box for this CFormListBoxField.
        // Parameters:
        //    stBoundingBox: (CIDRSRect) Rectangle defining the widget's bounding box on its page.
        // Exceptions:
        //    CIDRSException 
        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception err = new idrs_exception();
            // Converts to the native struct, which is passed by ref so the native side can modify
            // it.
            IDRS_RECT arg_stBoundingBox = new IDRS_RECT(stBoundingBox);
            CFormListBoxField_SetBoundingBox(m_classPointer, ref arg_stBoundingBox, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // After a successful call, the caller's CIDRSRect is updated from the struct as the
            // native side left it, so any changes the native call made show up in the caller's
            // object.
            stBoundingBox.Update(arg_stBoundingBox);
        }

        // Description:
        //    Sets the human-readable field name (as opposed to the one used during (de)serialization).
        // Parameters:
        //    strAlternateName: (C# String) Human-readable field name.
        // Exceptions:
        //    CIDRSException 
        internal void SetAlternateName(String strAlternateName)
        {
            idrs_exception err = new idrs_exception();
            // The using block disposes the native string after the call, including when the error
            // check throws.
            using (WGidrs_string arg_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormListBoxField_SetAlternateName(m_classPointer, arg_strAlternateName.GetPointer(), ref err);
                if (err.ErrorCode != 0)
                {
                    throw new CIDRSException(err);
                }
            }
        }

        /// <summary>
        /// Sets no pointer; Create or SetPointer must provide one before the other methods are
        /// used.
        /// </summary>
        internal WGFormListBoxField()
        {
            SetDllImportResolver();
        }

        // Description:
        //    Destroys this instance of CFormListBoxField, releasing any resources it owns
        internal void Destroy()
        {
            idrs_exception err = new idrs_exception();
            // A wrapper that does not own the native field returns here, and its cached arrays are
            // left undisposed as well.
            if (m_isClassPointerFromCreate == false)
            {
                return;
            }
            // A zero pointer makes repeated Destroy calls no-ops, because a successful destroy
            // sets the pointer to zero below.
            if (m_classPointer == IntPtr.Zero)
            {
                return;
            }
            // The cached arrays are disposed before the native field itself is destroyed.
            if (m_objarrGetOptionItems != null)
            {
                m_objarrGetOptionItems.Dispose();
            }
            if (m_objarrGetSelectedItems != null)
            {
                m_objarrGetSelectedItems.Dispose();
            }
            if (m_objarrGetDefaultSelectedItems != null)
            {
                m_objarrGetDefaultSelectedItems.Dispose();
            }
            // If this call reports an error, the exception leaves m_classPointer unchanged.
            CFormListBoxField_Destroy(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// If Destroy throws CIDRSException, GC.SuppressFinalize is not reached.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Returns the raw pointer without changing ownership, so the caller must not assume it may
        /// free it.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// Adopting a pointer this way marks it as not owned, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
