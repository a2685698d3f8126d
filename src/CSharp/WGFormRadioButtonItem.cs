/*
 * Wraps a native radio button item handle so managed code can read and change its name, bounding
 * box, style, per-event form actions and on/off state, and can reach its parent field. Each method
 * sends the stored handle and a fresh idrs_exception to an idrs entry point and throws
 * CIDRSException on a non-zero ErrorCode. Object results are wrapped before an IsNullObject check,
 * and a null native object comes back as null after its wrapper is disposed. Destroy frees the
 * handle only when Create made it or when the constructor received isFromCreate true.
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
    internal class WGFormRadioButtonItem : WrapperGlue, IDisposable
    {
        #region Native method definition

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_Create")]
        static extern private System.IntPtr 
        CFormRadioButtonItem_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_Destroy")]
        static extern private void 
        CFormRadioButtonItem_Destroy(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        /// <summary>
        /// Reports whether an object handle stands for no object. GetParent, GetStyle and
        /// GetFormAction treat a result of 1 as null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="IsNullObject")]
        static extern private int 
        IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetName")]
        static extern private System.IntPtr 
        CFormRadioButtonItem_GetName(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        /// <summary>
        /// Returns the rectangle as a struct by value rather than as a handle, so the result has no
        /// native object to release.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetBoundingBox")]
        static extern private IDRS_RECT 
        CFormRadioButtonItem_GetBoundingBox(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetParent")]
        static extern private System.IntPtr 
        CFormRadioButtonItem_GetParent(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetStyle")]
        static extern private System.IntPtr 
        CFormRadioButtonItem_GetStyle(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        /// <summary>
        /// The event type selects which of the item's actions is read. SetFormAction and
        /// UnbindFormAction take the same kind of argument.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetFormAction")]
        static extern private System.IntPtr 
        CFormRadioButtonItem_GetFormAction(System.IntPtr argCFormRadioButtonItem, FormFieldEventType argEvent, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetState")]
        static extern private int 
        CFormRadioButtonItem_GetState(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_GetDefaultState")]
        static extern private int 
        CFormRadioButtonItem_GetDefaultState(System.IntPtr argCFormRadioButtonItem, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_SetName")]
        static extern private void 
        CFormRadioButtonItem_SetName(System.IntPtr argCFormRadioButtonItem, IntPtr strName, ref idrs_exception pargException);

        /// <summary>
        /// The rectangle is passed by ref, so the native side can write into it. SetBoundingBox
        /// then copies the result back to the caller's object.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_SetBoundingBox")]
        static extern private void 
        CFormRadioButtonItem_SetBoundingBox(System.IntPtr argCFormRadioButtonItem, ref IDRS_RECT stBoundingBox, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_SetStyle")]
        static extern private void 
        CFormRadioButtonItem_SetStyle(System.IntPtr argCFormRadioButtonItem, System.IntPtr argStyle, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_SetFormAction")]
        static extern private void 
        CFormRadioButtonItem_SetFormAction(System.IntPtr argCFormRadioButtonItem, FormFieldEventType argEvent, System.IntPtr argAction, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint="CFormRadioButtonItem_UnbindFormAction")]
        static extern private void 
        CFormRadioButtonItem_UnbindFormAction(System.IntPtr argCFormRadioButtonItem, FormFieldEventType argEvent, ref idrs_exception pargException);

        #endregion Native method definition

        #region Class constructor

        /// <summary>
        /// This constructor is only called by other SDK classes
        /// Warning: Don't call this constructor by user code.
        /// </summary>
        /// <exclude />
        internal WGFormRadioButtonItem(IntPtr ptr, bool isFromCreate = false) : base()
        {
            // Runs before this instance makes any native call. The parameterless constructor makes
            // the same call.
            SetDllImportResolver();
            m_classPointer = ptr;
            // With the default false, the wrapper borrows the handle and Destroy leaves it alone.
            // With true, Destroy frees it.
            m_isClassPointerFromCreate = isFromCreate;
        }

        #endregion Class constructor

        #region Public API functions
        
        internal System.IntPtr Create()
        {
            idrs_exception ex = new idrs_exception();
            // Cleared before the native call so that a failed creation, which throws, never leaves
            // the instance claiming to own the returned value.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormRadioButtonItem_Create(ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Set only after success, so Dispose frees the newly created item.
                m_isClassPointerFromCreate = true;
                return m_classPointer;
            }
        }

        internal string GetName()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetName(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // GetBuffer copies the native name into a managed string before the using block
                // disposes the wrapper.
                using (WGidrs_string wgidrs_string = new WGidrs_string(value, true))
                {
                    return wgidrs_string.GetBuffer();
                }
            }
        }

        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception ex = new idrs_exception();
            var stRect = CFormRadioButtonItem_GetBoundingBox(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The struct returned by value is turned into a new CIDRSRect. Changing that
                // object does not touch the item until it is passed to SetBoundingBox.
                return new CIDRSRect(stRect);
            }
        }

        internal CFormRadioButtonField? GetParent()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetParent(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The parent field is wrapped before the null check. A handle that IsNullObject
                // reports as 1 gives null after the wrapper is disposed, and otherwise the caller
                // receives a new wrapper.
                var obj = new CFormRadioButtonField(value, true);
                if(IsNullObject(value) == 1)
                {
                    obj.Dispose();
                    return null;
                }
                else
                    return obj;
            }
        }

        internal CFormFieldStyle? GetStyle()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetStyle(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Same pattern as GetParent, applied to the style handle.
                var obj = new CFormFieldStyle(value, true);
                if(IsNullObject(value) == 1)
                {
                    obj.Dispose();
                    return null;
                }
                else
                    return obj;
            }
        }

        internal CFormAction? GetFormAction(FormFieldEventType argEvent)
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetFormAction(m_classPointer, argEvent, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The action bound to the given event is wrapped, and an event with no action
                // comes back as null once IsNullObject reports 1.
                var obj = new CFormAction(value, true);
                if(IsNullObject(value) == 1)
                {
                    obj.Dispose();
                    return null;
                }
                else
                    return obj;
            }
        }

        internal bool GetState()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetState(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The native state is an int. Any non-zero value maps to true, for example 1 gives
                // true and 0 gives false.
                return value != 0;
            }
        }

        internal bool GetDefaultState()
        {
            idrs_exception ex = new idrs_exception();
            var value = CFormRadioButtonItem_GetDefaultState(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Same int-to-bool rule as GetState, applied to the default state.
                return value != 0;
            }
        }

        internal void SetName(string strName)
        {
            idrs_exception ex = new idrs_exception();
            // The name is converted into a native string wrapper for the call and disposed when
            // the using block ends, also if the error check throws.
            using(WGidrs_string wgidrs_strName = new WGidrs_string(strName))
            {
                CFormRadioButtonItem_SetName(m_classPointer, wgidrs_strName.GetPointer(), ref ex);
                if(ex.ErrorCode != 0)
                {
                    throw new CIDRSException(ex);
                }
            }
        }

        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception ex = new idrs_exception();
            // The managed rectangle is converted to the interop struct IDRS_RECT, which the native
            // call receives by ref.
            var stRect = new IDRS_RECT(stBoundingBox);
            CFormRadioButtonItem_SetBoundingBox(m_classPointer, ref stRect, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // The caller's rectangle is updated from the struct only after success, with
                // whatever values the native side left in it. A failed call throws first and
                // leaves the caller's rectangle as it was.
                stBoundingBox.Update(stRect);
            }
        }

        internal void SetStyle(CFormFieldStyle? argStyle)
        {
            idrs_exception ex = new idrs_exception();
            // A null style is sent as IntPtr.Zero. Otherwise the style's own handle is passed and
            // its wrapper keeps its ownership flag.
            CFormRadioButtonItem_SetStyle(m_classPointer, argStyle == null ? System.IntPtr.Zero : argStyle.GetPointer(), ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }

        internal void SetFormAction(FormFieldEventType argEvent, CFormAction? argAction)
        {
            idrs_exception ex = new idrs_exception();
            // A null action is sent as IntPtr.Zero for the given event. UnbindFormAction is a
            // separate native entry point for the same event type.
            CFormRadioButtonItem_SetFormAction(m_classPointer, argEvent, argAction == null ? System.IntPtr.Zero : argAction.GetPointer(), ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
        }

        internal void UnbindFormAction(FormFieldEventType argEvent)
        {
            idrs_exception ex = new idrs_exception();
            // Only the event type is passed. No action handle is involved here.
            CFormRadioButtonItem_UnbindFormAction(m_classPointer, argEvent, ref ex);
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
        internal WGFormRadioButtonItem() : base()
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
                // Nothing to free when the handle is borrowed, already freed or never set, so
                // repeated Destroy calls are harmless.
                return;
            }

            idrs_exception ex = new idrs_exception();
            // Frees the native item. On failure the handle is kept and the exception propagates.
            CFormRadioButtonItem_Destroy(m_classPointer, ref ex);
            if(ex.ErrorCode != 0)
            {
                throw new CIDRSException(ex);
            }
            else
            {
                // Zeroing the handle after a successful free makes a later Destroy return early
                // instead of freeing it twice.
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
            // Returns the raw handle without changing ownership. Setters in other wrappers use
            // handles obtained this way for native calls.
            return m_classPointer;
        }

        internal void SetPointer(IntPtr ptr)
        {
            // Adopts a borrowed handle, and the flag is cleared so Destroy will not free it. Any
            // handle held before is replaced, whatever its ownership was.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
        #endregion Protected functions
    }
}
