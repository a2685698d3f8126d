/*
 * Wraps a native radio button form field handle so managed code can read and change its alternate
 * name, its two toggle flags, its list of items, and its selected and default selected items. Each
 * method passes the stored handle and a fresh idrs_exception to an entry point of the idrs
 * library, then throws CIDRSException when the returned ErrorCode is non-zero. Ownership depends
 * on m_isClassPointerFromCreate: Destroy frees a handle made by Create, or one given to the
 * constructor with isFromCreate true, and leaves a handle set by SetPointer alone.
 * GetRadioButtonItems caches the item array in a field, repeated calls share that array, and
 * Destroy disposes it before the field itself.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable CA1401 // P/Invokes should not be visible
// ReSharper disable once CheckNamespace
namespace IDRSNET
{
    // =============================================================================
    //  Internal class
    // =============================================================================
    internal class WGFormRadioButtonField : WrapperGlue, IDisposable
    {
        // -----------------------------------------------------------------------------
        //  Class members
        // -----------------------------------------------------------------------------
        internal CIDRSObjArray<CFormRadioButtonItem>? m_objarrGetRadioButtonItems;

        #region Native method definition
        /// <summary>
        /// Releases a native array handle. Here only GetRadioButtonItems calls it, to drop a handle
        /// whose array the cached wrapper already holds.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="ArrayInterface_Destroy")]
        static extern private void 
        ArrayInterface_Destroy(System.IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_Create")]
        static extern private System.IntPtr 
        CFormRadioButtonField_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_Destroy")]
        static extern private void 
        CFormRadioButtonField_Destroy(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        /// <summary>
        /// Reports whether an object handle stands for no object. The item getters below treat a
        /// result of 1 as null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="IsNullObject")]
        static extern private int 
        IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetAlternateName")]
        static extern private System.IntPtr 
        CFormRadioButtonField_GetAlternateName(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetToggleOffAllowed")]
        static extern private int 
        CFormRadioButtonField_GetToggleOffAllowed(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetToggleInUnison")]
        static extern private int 
        CFormRadioButtonField_GetToggleInUnison(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        /// <summary>
        /// Returns a handle to a native array of items. GetRadioButtonItems then decides whether to
        /// keep it in a wrapper or release it.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetRadioButtonItems")]
        static extern private System.IntPtr 
        CFormRadioButtonField_GetRadioButtonItems(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetSelectedItem")]
        static extern private System.IntPtr 
        CFormRadioButtonField_GetSelectedItem(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_GetDefaultSelectedItem")]
        static extern private System.IntPtr 
        CFormRadioButtonField_GetDefaultSelectedItem(System.IntPtr argCFormRadioButtonField, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_SetAlternateName")]
        static extern private void 
        CFormRadioButtonField_SetAlternateName(System.IntPtr argCFormRadioButtonField, IntPtr strAlternateName, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_SetToggleOffAllowed")]
        static extern private void 
        CFormRadioButtonField_SetToggleOffAllowed(System.IntPtr argCFormRadioButtonField, int bValue, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_SetToggleInUnison")]
        static extern private void 
        CFormRadioButtonField_SetToggleInUnison(System.IntPtr argCFormRadioButtonField, int bValue, ref idrs_exception pargException);

        /// <summary>
        /// Receives IntPtr.Zero when the managed caller passes null, as SetSelectedItem builds it.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_SetSelectedItem")]
        static extern private void 
        CFormRadioButtonField_SetSelectedItem(System.IntPtr argCFormRadioButtonField, System.IntPtr objRadioButton, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonField_SetDefaultSelectedItem")]
        static extern private void 
        CFormRadioButtonField_SetDefaultSelectedItem(System.IntPtr argCFormRadioButtonField, System.IntPtr objRadioButton, ref idrs_exception pargException);

        #endregion Native method definition

        #region Class constructor

        /// <summary>
        /// This constructor is only called by other SDK classes
        /// Warning: Don't call this constructor by user code.
        /// </summary>
        /// <exclude />
        internal WGFormRadioButtonField(IntPtr ptr, bool isFromCreate = false) : base()
        {
            // Runs before this instance makes any native call. The parameterless constructor makes
            // the same call.
            SetDllImportResolver();
            // Adopts an existing native handle without copying the object behind it.
            m_classPointer = ptr;
            // With the default false, Destroy never frees this handle and its maker stays
            // responsible for it. With true, this wrapper frees it.
            m_isClassPointerFromCreate = isFromCreate;
        }

        #endregion Class constructor

        #region Public API functions
        
        internal System.IntPtr Create()
        {
            idrs_exception ex = new idrs_exception();
            // Cleared before the native call so that, if creation fails and throws, Destroy will
            // not try to free whatever value lands in m_classPointer.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormRadioButtonField_Create(ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Set only after success, which marks the new handle as owned so that Dispose
                // frees it.
                m_isClassPointerFromCreate = true;
                return m_classPointer;
            }
        }

        internal string GetAlternateName()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonField_GetAlternateName(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // GetBuffer copies the native string into a managed string. The using block
                // disposes the wrapper after that copy is made, so the returned string does not
                // depend on it.
                using (WGidrs_string wgidrs_string = new WGidrs_string(value, true))
                {
                    return wgidrs_string.GetBuffer();
                }
            }
        }

        internal bool GetToggleOffAllowed()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonField_GetToggleOffAllowed(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The native flag is an int. Any non-zero value, such as 1 or 2, maps to true, and
                // only 0 maps to false.
                return value != 0;
            }
        }

        internal bool GetToggleInUnison()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonField_GetToggleInUnison(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Same int-to-bool rule as GetToggleOffAllowed: non-zero is true.
                return value != 0;
            }
        }

        internal CIDRSObjArray<CFormRadioButtonItem>? GetRadioButtonItems()
        {
            idrs_exception ex = new idrs_exception();
            var ptrToObjArr = CFormRadioButtonField_GetRadioButtonItems(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // On the first call the returned array is wrapped and kept in the field, where
                // later calls and Destroy can reach it.
                if (m_objarrGetRadioButtonItems == null)
                {
                    m_objarrGetRadioButtonItems = new CIDRSObjArray<CFormRadioButtonItem>(ptrToObjArr, true);
                }
                else if (m_objarrGetRadioButtonItems.IsArrayPtrDifferent(ptrToObjArr))
                {
                    // The native side returned a different array, so a new wrapper, flagged true
                    // like the first, replaces the cached one in the field.
                    CIDRSObjArray<CFormRadioButtonItem> objarrGetRadioButtonItems = new CIDRSObjArray<CFormRadioButtonItem>(ptrToObjArr, true);
                    m_objarrGetRadioButtonItems = objarrGetRadioButtonItems;
                }
                else
                {
                    // The handle points at the array already cached, so this extra handle is
                    // released and the cached wrapper is kept. Repeated calls therefore hand back
                    // the same object.
                    ArrayInterface_Destroy(ptrToObjArr, ref ex);
                    if(ex.ErrorCode != 0)
                    {
                        // A failure while releasing the extra handle throws and does not return
                        // the cached array.
                        throw new CIDRSException(ex);
                    }
                }
                // Callers share this instance with the field. Destroy disposes it, so it is not
                // meant for use after this field wrapper has been destroyed.
                return m_objarrGetRadioButtonItems;
            }
        }

        internal CFormRadioButtonItem? GetSelectedItem()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonField_GetSelectedItem(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The wrapper is built before the null check. If IsNullObject reports 1, the
                // wrapper is disposed at once and null is returned instead.
                var obj = new CFormRadioButtonItem(value, true);
                if(IsNullObject(value) == 1)
                {
                    obj.Dispose();
                    return null;
                }
                else
                    return obj;
            }
        }

        internal CFormRadioButtonItem? GetDefaultSelectedItem()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonField_GetDefaultSelectedItem(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Same null handling as GetSelectedItem. A handle that IsNullObject reports as 1
                // yields null after its wrapper is disposed.
                var obj = new CFormRadioButtonItem(value, true);
                if(IsNullObject(value) == 1)
                {
                    obj.Dispose();
                    return null;
                }
                else
                    return obj;
            }
        }

        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception ex = new idrs_exception();
            // The managed string is turned into a native string wrapper for the call. The using
            // block disposes it afterwards, also when the error check throws.
            using(WGidrs_string wgidrs_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormRadioButtonField_SetAlternateName(m_classPointer, wgidrs_strAlternateName.GetPointer(), ref ex);
                if(ex.ErrorCode != 0)
                {
                    throw new CIDRSException(ex);
                }
            }
        }

        internal void SetToggleOffAllowed(bool bValue)
        {
            idrs_exception ex = new idrs_exception();
            // Booleans cross to native code as ints: true becomes 1 and false becomes 0.
            CFormRadioButtonField_SetToggleOffAllowed(m_classPointer, bValue ? 1 : 0, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }

        internal void SetToggleInUnison(bool bValue)
        {
            idrs_exception ex = new idrs_exception();
            // Same bool-to-int mapping as SetToggleOffAllowed.
            CFormRadioButtonField_SetToggleInUnison(m_classPointer, bValue ? 1 : 0, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }

        internal void SetSelectedItem(CFormRadioButtonItem? objRadioButton)
        {
            idrs_exception ex = new idrs_exception();
            // A null item is sent as IntPtr.Zero. Otherwise the item's own handle is passed, and
            // the item wrapper's ownership flag is not touched here.
            CFormRadioButtonField_SetSelectedItem(m_classPointer, objRadioButton == null ? System.IntPtr.Zero : objRadioButton.GetPointer(), ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }

        internal void SetDefaultSelectedItem(CFormRadioButtonItem? objRadioButton)
        {
            idrs_exception ex = new idrs_exception();
            // Same null-to-zero rule as SetSelectedItem, applied to the default selection.
            CFormRadioButtonField_SetDefaultSelectedItem(m_classPointer, objRadioButton == null ? System.IntPtr.Zero : objRadioButton.GetPointer(), ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }
        #endregion Public API functions

        #region Protected functions

        /// <summary>
        /// Sets no handle itself. Create or SetPointer gives the instance one before other methods
        /// use it.
        /// </summary>
        internal WGFormRadioButtonField() : base()
        {
            SetDllImportResolver();
        }

        // --------------------------------------------------------------------------
        // Implementation of the IDisposable interface
        // --------------------------------------------------------------------------

        internal void Destroy()
        {
            // if the class pointer is not created by the user, it should not be deleted
            // user should call Dispose manually
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
            {
                // Nothing to free when the handle is borrowed, already freed or never set. Because
                // of this early return, Destroy can be called more than once.
                return;
            }

            if (m_objarrGetRadioButtonItems != null)
            {
                // The cached item array is disposed before the field it came from is destroyed.
                m_objarrGetRadioButtonItems.Dispose();
            }

            idrs_exception ex = new idrs_exception();
            CFormRadioButtonField_Destroy(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Zeroing the handle after a successful free makes a later Destroy return early
                // instead of freeing it twice. On failure the handle and the flag stay as they
                // were and the exception propagates.
                m_classPointer = System.IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            // If Destroy throws, the GC.SuppressFinalize call below is not reached.
            Destroy();
            // Take object off of the queue for finalization
            GC.SuppressFinalize(this);
        }

        // --------------------------------------------------------------------------
        // Getter setter methods
        // --------------------------------------------------------------------------

        internal IntPtr GetPointer()
        {
            // Returns the raw native handle without changing the ownership flag.
            return m_classPointer;
        }

        internal void SetPointer(IntPtr ptr)
        {
            // Adopts a borrowed handle, and clearing the flag keeps Destroy from freeing it. Any
            // handle held before is replaced, whatever its ownership was.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
        #endregion Protected functions
    }
}
