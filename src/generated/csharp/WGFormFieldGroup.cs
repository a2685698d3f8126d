/*
 * Wraps a native form field group behind an IntPtr handle, giving access to its child fields and
 * its alternate name through the native "idrs" library. Each native call reports errors through an
 * idrs_exception that is turned into a CIDRSException. The child list is cached in
 * m_objarrGetChildren, which GetChildren refreshes and Destroy disposes before the group itself is
 * freed. As with the other wrappers, ownership of the handle comes from Create or the isFromCreate
 * flag, and only owned handles are destroyed.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGFormFieldGroup : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "ArrayInterface_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldGroup_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldGroup_Create(ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldGroup_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldGroup_Destroy(IntPtr argCFormFieldGroup, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CFormFieldGroup_GetChildren", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldGroup_GetChildren(IntPtr argCFormFieldGroup, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldGroup_GetAlternateName", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormFieldGroup_GetAlternateName(IntPtr argCFormFieldGroup, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CFormFieldGroup_SetAlternateName", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldGroup_SetAlternateName(IntPtr argCFormFieldGroup, IntPtr strAlternateName, ref idrs_exception pargException);

        /// <summary>
        /// Cache of the wrapped child array, so repeated GetChildren calls can return the same
        /// instance; Destroy disposes it.
        /// </summary>
        internal CIDRSObjArray<CFormField> m_objarrGetChildren;

        internal WGFormFieldGroup(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            // Ownership is cleared before the native create, so a failed create leaves nothing for
            // Destroy to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormFieldGroup_Create(ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            m_isClassPointerFromCreate = true; 
            return m_classPointer; 
        }

        /// <summary>
        /// The native side returns an array handle on each call, and this method reconciles it with
        /// the cached wrapper in one of three ways.
        /// </summary>
        internal CIDRSObjArray<CFormField> GetChildren()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormFieldGroup_GetChildren(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            if (m_objarrGetChildren == null)
            {
                // First call: the returned handle is wrapped with ownership and cached.
                m_objarrGetChildren = new CIDRSObjArray<CFormField>(call_out, true);
            }
            else if (m_objarrGetChildren.IsArrayPtrDifferent(call_out))
            {
                // When the cache reports a different array handle, a new owning wrapper replaces
                // the cached one.
                CIDRSObjArray<CFormField> new_m_objarrGetChildren = new CIDRSObjArray<CFormField>(call_out, true);
                m_objarrGetChildren = new_m_objarrGetChildren;
            }
            else
            {
                // Otherwise the cached wrapper is kept, and the array handle just returned is
                // passed to ArrayInterface_Destroy before the cached instance is returned.
                ArrayInterface_Destroy(call_out, ref exp);
                if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
                { 
                    throw new CIDRSException(exp); 
                }
                
            }
            
            return m_objarrGetChildren;
        }

        internal string GetAlternateName()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr call_out = CFormFieldGroup_GetAlternateName(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // The native string is owned by this wrapper and freed when the using block ends,
            // after GetBuffer has copied it out.
            using (WGidrs_string retVal = new WGidrs_string(call_out, true))
            {
                return retVal.GetBuffer();
            }
        }
        
        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception exp = new idrs_exception();
            // The native copy of the new name exists only for the duration of the native setter
            // call.
            using (WGidrs_string arg_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormFieldGroup_SetAlternateName(m_classPointer, arg_strAlternateName.GetPointer(), ref exp);
                if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
                { 
                    throw new CIDRSException(exp); 
                }
                
            }
        }

        internal WGFormFieldGroup()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            // The cached child array is disposed before the group is destroyed, but only when this
            // wrapper owns the group, because the early return above skips it otherwise.
            if (m_objarrGetChildren != null)
            {
                m_objarrGetChildren.Dispose();
            }
            
            idrs_exception exp = new idrs_exception();
            CFormFieldGroup_Destroy(m_classPointer, ref exp);
            if (exp.ErrorCode != IDRS_ERRORCODES.IDRS_ERRORCODES_NO_ERROR) 
            { 
                throw new CIDRSException(exp); 
            }
            
            // Zeroing the handle makes any later Destroy or Dispose return early.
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

        internal void SetPointer(IntPtr ptr)
        {
            // Takes a borrowed handle, so Destroy will not free it and the cached child array is
            // left as it is.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
