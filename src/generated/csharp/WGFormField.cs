/*
 * Wraps a native form field object behind an IntPtr handle and calls into the native "idrs"
 * library for its type, parent, name, calculation priority, style and per-event actions. Every
 * native call gets a fresh idrs_exception by reference, and a non-success ErrorCode is turned into
 * a CIDRSException before any result is used. The wrapper shares m_classPointer and
 * m_isClassPointerFromCreate with every method. Only a handle made by Create, or passed in with
 * isFromCreate true, is freed by Destroy. Returned objects are wrapped as CFormField,
 * CFormFieldStyle or CFormAction, and a native null object comes back as null.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGFormField : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "CFormField_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_Create(FormFieldType argFormFieldType, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_Create2(FormFieldType argFormFieldType, ref IDRS_RECT argBoundingBox, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_Destroy(IntPtr argCFormField, ref idrs_exception pargException);

        /// <summary>
        /// Reports whether a returned handle refers to a native null object; the getters below
        /// treat a result of 1 as null.
        /// </summary>
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CFormField_GetFormFieldType", CallingConvention = CallingConvention.Cdecl)]
        private static extern FormFieldType CFormField_GetFormFieldType(IntPtr argCFormField, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_GetParent", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_GetParent(IntPtr argCFormField, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_GetName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_GetName(IntPtr argCFormField, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_GetCalculationPriority", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormField_GetCalculationPriority(IntPtr argCFormField, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_GetStyle", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_GetStyle(IntPtr argCFormField, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_GetFormAction", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormField_GetFormAction(IntPtr argCFormField, FormFieldEventType argEvent, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_SetName", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_SetName(IntPtr argCFormField, IntPtr strName, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_SetCalculationPriority", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_SetCalculationPriority(IntPtr argCFormField, int argPriority, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_SetStyle", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_SetStyle(IntPtr argCFormField, IntPtr argStyle, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_SetFormAction", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_SetFormAction(IntPtr argCFormField, FormFieldEventType argEvent, IntPtr argAction, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormField_UnbindFormAction", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormField_UnbindFormAction(IntPtr argCFormField, FormFieldEventType argEvent, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing handle; isFromCreate decides whether Destroy will later free it, so
        /// passing true for a borrowed handle would hand it to CFormField_Destroy on Dispose.
        /// </summary>
        internal WGFormField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(FormFieldType argFormFieldType)
        {
            idrs_exception exp = new idrs_exception();
            // The flag is cleared before the call so that, if the native create fails and throws,
            // Destroy will not try to free whatever handle was stored.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormField_Create((argFormFieldType), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // Ownership is only claimed once the error check has passed.
            m_isClassPointerFromCreate = true; 
            return m_classPointer; 
        }
        
        internal IntPtr Create(FormFieldType argFormFieldType, CIDRSRect argBoundingBox)
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // The managed rectangle is copied into the native IDRS_RECT layout so it can be passed
            // by reference.
            IDRS_RECT arg_argBoundingBox2upd = new IDRS_RECT(argBoundingBox);
            m_classPointer = CFormField_Create2((argFormFieldType), ref arg_argBoundingBox2upd, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            m_isClassPointerFromCreate = true; 
            // Copies the rectangle back after a successful call, so any values the native side
            // wrote into the struct reach the caller's CIDRSRect; on failure the caller's
            // rectangle is left as it was.
            argBoundingBox.Update(arg_argBoundingBox2upd);
            return m_classPointer; 
        }
        
        internal FormFieldType GetFormFieldType()
        {
            idrs_exception exp = new idrs_exception();
            FormFieldType retVal = CFormField_GetFormFieldType(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            return retVal;
        }

        /// <summary>
        /// Returns null instead of a wrapper when the native side reports a null parent object.
        /// </summary>
        internal CFormField GetParent()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormField_GetParent(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // The wrapper is built before the null test and marked as owning the handle, so even a
            // null-object result goes through the wrapper's Dispose before null is returned.
            CFormField retVal = new CFormField(call_out, true);
            if(IsNullObject(call_out) == 1)
            {
                retVal.Dispose();
                return null;
            }
            
            return retVal;
        }

        internal string GetName()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormField_GetName(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // The native string is wrapped with ownership and disposed by the using block once
            // GetBuffer has produced the managed string that is returned.
            using (WGidrs_string retVal = new WGidrs_string(call_out, true))
            {
                return retVal.GetBuffer();
            }
        }

        internal int GetCalculationPriority()
        {
            idrs_exception exp = new idrs_exception();
            int retVal = CFormField_GetCalculationPriority(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            return retVal;
        }

        /// <summary>
        /// Same pattern as GetParent: wrap with ownership, then dispose and return null if the
        /// native style is a null object.
        /// </summary>
        internal CFormFieldStyle GetStyle()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormField_GetStyle(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            CFormFieldStyle retVal = new CFormFieldStyle(call_out, true);
            if(IsNullObject(call_out) == 1)
            {
                retVal.Dispose();
                return null;
            }
            
            return retVal;
        }

        /// <summary>
        /// Looks up the action bound to one event; an event with a null-object action yields null.
        /// </summary>
        internal CFormAction GetFormAction(FormFieldEventType argEvent)
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormField_GetFormAction(m_classPointer, (argEvent), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            CFormAction retVal = new CFormAction(call_out, true);
            if(IsNullObject(call_out) == 1)
            {
                retVal.Dispose();
                return null;
            }
            
            return retVal;
        }

        internal void SetName(string strName)
        {
            idrs_exception exp = new idrs_exception();
            // The native string copy of strName lives only inside this block, so its pointer is
            // valid just for the duration of CFormField_SetName.
            using (WGidrs_string arg_strName = new WGidrs_string(strName))
            {
                CFormField_SetName(m_classPointer, arg_strName.GetPointer(), ref exp);
                if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
                { 
                    throw new CIDRSException(exp); 
                }
                
            }
        }

        internal void SetCalculationPriority(int argPriority)
        {
            idrs_exception exp = new idrs_exception();
            CFormField_SetCalculationPriority(m_classPointer, (argPriority), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
        }

        internal void SetStyle(CFormFieldStyle argStyle)
        {
            idrs_exception exp = new idrs_exception();
            // A null style is passed to native code as IntPtr.Zero rather than throwing.
            CFormField_SetStyle(m_classPointer, (argStyle == null ? IntPtr.Zero : argStyle.GetPointer()), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
        }

        internal void SetFormAction(FormFieldEventType argEvent, CFormAction argAction)
        {
            idrs_exception exp = new idrs_exception();
            // A null action is sent as IntPtr.Zero, the same as in SetStyle.
            CFormField_SetFormAction(m_classPointer, (argEvent), (argAction == null ? IntPtr.Zero : argAction.GetPointer()), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
        }

        internal void UnbindFormAction(FormFieldEventType argEvent)
        {
            idrs_exception exp = new idrs_exception();
            CFormField_UnbindFormAction(m_classPointer, (argEvent), ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
        }

        /// <summary>
        /// Leaves the handle at its default and ownership unset; a handle is supplied later through
        /// Create or SetPointer.
        /// </summary>
        internal WGFormField()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Skips the native destroy for borrowed handles and for a handle already released, so
            // a second Dispose does nothing.
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception exp = new idrs_exception();
            CFormField_Destroy(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // The handle is zeroed only after a successful destroy; if the native call throws, the
            // handle and ownership flag are kept.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            // The native object has been released, so finalization is not needed.
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Adopts a handle without ownership: Destroy will not free it, and the handle held before
        /// is simply replaced.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
