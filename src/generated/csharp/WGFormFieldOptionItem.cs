/*
 * Wraps a native option item for a form field, which holds two strings: a value and an export
 * value. Each setter copies its .NET string into a temporary native string that lives only for the
 * call, and each getter wraps the returned native string, copies it out with GetBuffer and then
 * releases the wrapper. Each native call reports failure through an idrs_exception, which is
 * rethrown as a CIDRSException. The handle is freed by Destroy only when it came from Create or
 * was passed in with isFromCreate true.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGFormFieldOptionItem : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldOptionItem_Create(ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldOptionItem_Destroy(IntPtr argCFormFieldOptionItem, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_SetValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldOptionItem_SetValue(IntPtr argCFormFieldOptionItem, IntPtr argValue, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_SetExportValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldOptionItem_SetExportValue(IntPtr argCFormFieldOptionItem, IntPtr argValue, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_GetValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldOptionItem_GetValue(IntPtr argCFormFieldOptionItem, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldOptionItem_GetExportValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldOptionItem_GetExportValue(IntPtr argCFormFieldOptionItem, ref idrs_exception pargException);

        /// <summary>
        /// isFromCreate decides whether Destroy will later call CFormFieldOptionItem_Destroy on
        /// this handle.
        /// </summary>
        internal WGFormFieldOptionItem(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            // Clearing ownership first means a failed native create, which throws below, leaves
            // Destroy with nothing to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormFieldOptionItem_Create(ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            m_isClassPointerFromCreate = true; 
            return m_classPointer; 
        }

        internal void SetValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            // The temporary native string is disposed at the end of this block, after the native
            // setter has been called with its pointer.
            using (WGidrs_string arg_argValue = new WGidrs_string(argValue))
            {
                CFormFieldOptionItem_SetValue(m_classPointer, arg_argValue.GetPointer(), ref exp);
                if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
                { 
                    throw new CIDRSException(exp); 
                }
                
            }
        }

        internal void SetExportValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            // Same temporary-string handling as SetValue, but for the export value.
            using (WGidrs_string arg_argValue = new WGidrs_string(argValue))
            {
                CFormFieldOptionItem_SetExportValue(m_classPointer, arg_argValue.GetPointer(), ref exp);
                if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
                { 
                    throw new CIDRSException(exp); 
                }
                
            }
        }

        internal string GetValue()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormFieldOptionItem_GetValue(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // The returned native string is wrapped with ownership so the using block releases it
            // once the managed copy has been taken.
            using (WGidrs_string retVal = new WGidrs_string(call_out, true))
            {
                return retVal.GetBuffer();
            }
        }

        internal string GetExportValue()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormFieldOptionItem_GetExportValue(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // Same handling as GetValue, for the export value.
            using (WGidrs_string retVal = new WGidrs_string(call_out, true))
            {
                return retVal.GetBuffer();
            }
        }

        /// <summary>
        /// Leaves no handle set; Create or SetPointer must supply one before the other methods are
        /// used.
        /// </summary>
        internal WGFormFieldOptionItem()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed or already-released handles are not destroyed, so calling Dispose twice is
            // harmless.
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception exp = new idrs_exception();
            CFormFieldOptionItem_Destroy(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // Cleared only after the native destroy succeeds; a thrown error leaves the handle as
            // it was.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Replaces the handle with a borrowed one, and Destroy will then skip it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
