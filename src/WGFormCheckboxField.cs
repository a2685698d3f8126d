/*
 * Wraps a native checkbox form field so managed code can read and write its checked state, default
 * state, bounding box and alternate name. Each wrapper method passes a fresh idrs_exception by
 * reference and throws CIDRSException when ErrorCode comes back non-zero, before any result is
 * used. The native handle is kept in m_classPointer. The m_isClassPointerFromCreate flag decides
 * whether Destroy frees the handle: only an object made by Create, or passed in with isFromCreate
 * true, is destroyed here. Every accessor forwards m_classPointer unchanged, so a handle must be
 * in place before any of them is called.
 */
using System.Runtime.InteropServices;
using System;


namespace IDRSNET
{
    internal class WGFormCheckboxField : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCheckboxField_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCheckboxField_Destroy(IntPtr argCFormCheckboxField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <summary>
        /// Checkbox state crosses the boundary as an int. GetValue and GetDefaultValue treat any
        /// non-zero value as true, so both 1 and 2 read as checked.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormCheckboxField_GetValue(IntPtr argCFormCheckboxField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormCheckboxField_GetDefaultValue(IntPtr argCFormCheckboxField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CFormCheckboxField_GetBoundingBox(IntPtr argCFormCheckboxField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCheckboxField_GetAlternateName(IntPtr argCFormCheckboxField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCheckboxField_SetValue(IntPtr argCFormCheckboxField, int argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCheckboxField_SetDefaultValue(IntPtr argCFormCheckboxField, int argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCheckboxField_SetBoundingBox(IntPtr argCFormCheckboxField, ref IDRS_RECT stBoundingBox ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCheckboxField_SetAlternateName(IntPtr argCFormCheckboxField, IntPtr strAlternateName ,ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing native pointer. With the default isFromCreate of false, the wrapper
        /// never destroys it, and its lifetime stays with whoever produced it. SetDllImportResolver
        /// runs before any native call can happen.
        /// </summary>
        internal WGFormCheckboxField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// The ownership flag is cleared before the native call. If creation fails and the
        /// exception is thrown, a later Destroy will not free whatever value was left in
        /// m_classPointer. The flag becomes true only after the error check passes.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormCheckboxField_Create(ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal bool GetValue()
        {
            idrs_exception exp = new idrs_exception();
            int argout = CFormCheckboxField_GetValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            return argout != 0;
        }

        internal bool GetDefaultValue()
        {
            idrs_exception exp = new idrs_exception();
            int argout = CFormCheckboxField_GetDefaultValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            return argout != 0;
        }

        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception exp = new idrs_exception();
            IDRS_RECT miargout_stBoundingBox = CFormCheckboxField_GetBoundingBox(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            CIDRSRect argout = new CIDRSRect(miargout_stBoundingBox);
            return argout;
        }

        internal string GetAlternateName()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_strAlternateName = CFormCheckboxField_GetAlternateName(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // The error check runs before the pointer is wrapped, so a failed call never reaches
            // WGidrs_string. The managed string is read from the buffer inside the using block,
            // before the wrapper is disposed.
            using (WGidrs_string miargout_strAlternateName2 = new WGidrs_string(miargout_strAlternateName, true))
            {
                string argout = miargout_strAlternateName2.GetBuffer();
                return argout;
            }
        }

        internal void SetValue(bool argValue)
        {
            idrs_exception exp = new idrs_exception();
            // True is sent as 1 and false as 0, matching the encoding GetValue reads back.
            CFormCheckboxField_SetValue(m_classPointer, (argValue) ? 1 : 0 ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetDefaultValue(bool argValue)
        {
            idrs_exception exp = new idrs_exception();
            CFormCheckboxField_SetDefaultValue(m_classPointer, (argValue) ? 1 : 0 ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception exp = new idrs_exception();
            // The caller's CIDRSRect is copied into an IDRS_RECT passed by reference. After a
            // successful call, Update writes that struct back into the caller's object, so any
            // adjustment made by the native side becomes visible. On error the exception is thrown
            // first and the caller's rectangle is left untouched.
            IDRS_RECT instBoundingBox = new IDRS_RECT(stBoundingBox);
            CFormCheckboxField_SetBoundingBox(m_classPointer, ref instBoundingBox ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            stBoundingBox.Update(instBoundingBox);
        }

        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception exp = new idrs_exception();
            // The native call and its error check both stay inside the using block, so the pointer
            // from GetPointer is used only while the WGidrs_string is alive.
            using (WGidrs_string wgint_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormCheckboxField_SetAlternateName(m_classPointer, wgint_strAlternateName.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        /// <summary>
        /// Leaves the pointer and ownership flag as WrapperGlue initialises them. Create or
        /// SetPointer must supply a native object before the accessors are used.
        /// </summary>
        internal WGFormCheckboxField()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Returns with no native call when the object is not owned or has already been
            // released. Zeroing m_classPointer after a successful destroy makes a second Destroy
            // or Dispose a no-op. If the native destroy reports an error, the pointer is kept.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) { return; }

            idrs_exception exp = new idrs_exception();
            CFormCheckboxField_Destroy(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // If Destroy throws, SuppressFinalize is not reached.
            Destroy();
            GC.SuppressFinalize(this);

        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Clears the ownership flag, so a pointer adopted this way is never passed to
        /// CFormCheckboxField_Destroy by this wrapper.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
