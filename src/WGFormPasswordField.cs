using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Managed wrapper over a native CFormPasswordField handle. It follows the same ownership rule
    /// as the other form field wrappers: only a handle marked as coming from Create is freed by
    /// Destroy.
    /// </summary>
    internal class WGFormPasswordField : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Every native call reports failure through the by-ref idrs_exception. A nonzero ErrorCode
        /// is turned into CIDRSException.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormPasswordField_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_Destroy(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormPasswordField_GetValue(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormPasswordField_GetDefaultValue(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern uint CFormPasswordField_GetMaxLength(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_RECT CFormPasswordField_GetBoundingBox(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CFormPasswordField_GetAlternateName(IntPtr argCFormPasswordField, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_SetValue(IntPtr argCFormPasswordField, IntPtr argValue, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_SetDefaultValue(IntPtr argCFormPasswordField, IntPtr argValue, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_SetMaxLength(IntPtr argCFormPasswordField, uint argMaxLength, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_SetBoundingBox(IntPtr argCFormPasswordField, ref IDRS_RECT stBoundingBox, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CFormPasswordField_SetAlternateName(IntPtr argCFormPasswordField, IntPtr strAlternateName, ref idrs_exception pargException);
        /// <summary>
        /// isFromCreate defaults to false, so a pointer passed in is borrowed unless the caller
        /// marks it as owned.
        /// </summary>
        internal WGFormPasswordField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        // Description:
        //    creates a new empty CFormPasswordField
        // Return:
        //    (c# pointer) class pointer
        internal IntPtr Create()
        {
            idrs_exception err = new idrs_exception();
            // Cleared before the native call so that a failed creation is never freed by Destroy.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormPasswordField_Create(ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // Ownership is set only after the native call has reported success.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        // Description:
        //    Returns the value entered or selected by the user.
        // Return:
        //    (C# String object) form data as a String
        internal String GetValue()
        {
            WGidrs_string retValStr;
            idrs_exception err = new idrs_exception();
            IntPtr retVal = CFormPasswordField_GetValue(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // The value is copied into a managed String before the using block disposes the native
            // string wrapper.
            using (retValStr = new WGidrs_string(retVal, true))
            {
                return retValStr.GetBuffer();
            }
        }

        // Description:
        //    Returns the value the field has when it is reset. This value can be
        //    changed by SetDefaultValue.
        // Return:
        //    (C# String object) form data as a String
        internal String GetDefaultValue()
        {
            WGidrs_string retValStr;
            idrs_exception err = new idrs_exception();
            IntPtr retVal = CFormPasswordField_GetDefaultValue(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // Same copy-then-dispose order as GetValue.
            using (retValStr = new WGidrs_string(retVal, true))
            {
                return retValStr.GetBuffer();
            }
        }

        // Description:
        //    Returns the max length the field can store. If the length is set to
        //    0, it means there is no length constraint.
        // Return:
        //    (C# unsigned int) max length the field can store
        internal uint GetMaxLength()
        {
            idrs_exception err = new idrs_exception();
            uint retVal = CFormPasswordField_GetMaxLength(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // The value is returned as the native side gives it; 0 carries the no-limit meaning
            // described above.
            return retVal;
        }

        // Description:
        //    Gets the bounding box for this CFormPasswordField.
        // Return:
        //    (CIDRSRect) Rectangle defining the widget's bounding box on its page
        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception err = new idrs_exception();
            IDRS_RECT retVal = CFormPasswordField_GetBoundingBox(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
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
            IntPtr retVal = CFormPasswordField_GetAlternateName(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // The name is copied out before the native string wrapper is disposed.
            using (retValStr = new WGidrs_string(retVal, true))
            {
                return retValStr.GetBuffer();
            }
        }

        // Description:
        //    Sets the value that the user can see.
        // Parameters:
        //    argValue: (C# String object) field value
        // Exceptions:
        //    CIDRSException 
        internal void SetValue(String argValue)
        {
            idrs_exception err = new idrs_exception();
            // The native copy of argValue stays alive across the call and the error check, and is
            // released even when the exception is thrown.
            using (WGidrs_string arg_Value = new WGidrs_string(argValue))
            {
                CFormPasswordField_SetValue(m_classPointer, arg_Value.GetPointer(), ref err);
                if (err.ErrorCode != 0)
                {
                    throw new CIDRSException(err);
                }
            }
        }

        // Description:
        //    Sets the default value for this field. The field editor will typically
        //    be filled in with this value until the user edits it.
        // Parameters:
        //    argValue: (C# String object) value to fill this field with
        // Exceptions:
        //    CIDRSException 
        internal void SetDefaultValue(String argValue)
        {
            idrs_exception err = new idrs_exception();
            // The native string stays alive for the call and is released on exit, including on
            // failure.
            using (WGidrs_string arg_Value = new WGidrs_string(argValue))
            {
                CFormPasswordField_SetDefaultValue(m_classPointer, arg_Value.GetPointer(), ref err);
                if (err.ErrorCode != 0)
                {
                    throw new CIDRSException(err);
                }
            }
        }

        // Description:
        //    Sets the max length the field can store.
        // Parameters:
        //    argMaxLength: (C# unsigned int) max length
        // Exceptions:
        //    CIDRSException 
        internal void SetMaxLength(uint argMaxLength)
        {
            idrs_exception err = new idrs_exception();
            // Any uint, including 0, is passed through unchecked; the native side reports invalid
            // values through err.
            CFormPasswordField_SetMaxLength(m_classPointer, argMaxLength, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
        }

        // Description:
        //    Sets the bounding box for this CFormPasswordField.
        // Parameters:
        //    stBoundingBox: (CIDRSRect) Rectangle defining the widget's bounding box on its page.
        // Exceptions:
        //    CIDRSException 
        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception err = new idrs_exception();
            // Passed by ref so the native side can write back into the rectangle.
            IDRS_RECT arg_stBoundingBox = new IDRS_RECT(stBoundingBox);
            CFormPasswordField_SetBoundingBox(m_classPointer, ref arg_stBoundingBox, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            // The caller's rectangle is updated from the struct only after success. On failure it
            // keeps its original values.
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
            using (WGidrs_string arg_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormPasswordField_SetAlternateName(m_classPointer, arg_strAlternateName.GetPointer(), ref err);
                if (err.ErrorCode != 0)
                {
                    throw new CIDRSException(err);
                }
            }
        }

        /// <summary>
        /// No handle is set here; Create or SetPointer must run first.
        /// </summary>
        internal WGFormPasswordField()
        {
            SetDllImportResolver();
        }

        // Description:
        //    Destroys this instance of CFormPasswordField, releasing any resources it owns
        internal void Destroy()
        {
            idrs_exception err = new idrs_exception();
            // Borrowed handles are left to their owner.
            if (m_isClassPointerFromCreate == false)
            {
                return;
            }
            // A zeroed pointer means Destroy already ran.
            if (m_classPointer == IntPtr.Zero)
            {
                return;
            }
            // There are no cached arrays here, so only the field itself is destroyed. On failure
            // the pointer stays set and a later Destroy retries.
            CFormPasswordField_Destroy(m_classPointer, ref err);
            if (err.ErrorCode != 0)
            {
                throw new CIDRSException(err);
            }
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // SuppressFinalize is skipped if Destroy throws.
            Destroy();
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// Marks the new handle as borrowed, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
