/*
 * Wraps a native combed text field, a text form field split into a count of parts. Managed code
 * can get and set its current and default text, its parts count, its bounding box and its
 * alternate name. Strings travel to the native side as WGidrs_string pointers and come back as
 * native string pointers that are wrapped, read into a managed string and disposed. Every native
 * call reports failure through an idrs_exception passed by reference, which the wrapper turns into
 * a CIDRSException. Whether Destroy frees the native object depends on m_classPointer having come
 * from Create or from a constructor given isFromCreate true.
 */
using System.Runtime.InteropServices;
using System;


namespace IDRSNET
{
    internal class WGFormCombedTextField : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCombedTextField_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_Destroy(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <summary>
        /// Value getters return a native string pointer rather than a managed string; the wrappers
        /// below convert it.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCombedTextField_GetValue(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCombedTextField_GetDefaultValue(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        /// <summary>
        /// The parts count is an unsigned 32-bit value on both sides, so it is passed through with
        /// no conversion, and zero is forwarded to the native side as is.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CFormCombedTextField_GetPartsCount(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CFormCombedTextField_GetBoundingBox(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormCombedTextField_GetAlternateName(IntPtr argCFormCombedTextField ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_SetValue(IntPtr argCFormCombedTextField, IntPtr argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_SetDefaultValue(IntPtr argCFormCombedTextField, IntPtr argValue ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_SetPartsCount(IntPtr argCFormCombedTextField, uint argCount ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_SetBoundingBox(IntPtr argCFormCombedTextField, ref IDRS_RECT stBoundingBox ,ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormCombedTextField_SetAlternateName(IntPtr argCFormCombedTextField, IntPtr strAlternateName ,ref idrs_exception pargException);

        /// <summary>
        /// Takes an existing native pointer. Only when isFromCreate is true does this wrapper take
        /// responsibility for destroying it.
        /// </summary>
        internal WGFormCombedTextField(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// m_isClassPointerFromCreate is false while the native constructor runs and is set true
        /// only after the error check. A failed creation therefore leaves nothing that Destroy
        /// would try to free.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CFormCombedTextField_Create(ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal string GetValue()
        {
            // Fresh error record for this call; a non-zero ErrorCode after the native call aborts
            // before the returned pointer is wrapped.
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormCombedTextField_GetValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // The native string pointer is wrapped in a using block, and its text is taken with
            // GetBuffer before the wrapper is disposed when the block exits, including on the
            // return path.
            using (WGidrs_string miargout_2 = new WGidrs_string(miargout_, true))
            {
                string argout = miargout_2.GetBuffer();
                return argout;
            }
        }

        internal string GetDefaultValue()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_ = CFormCombedTextField_GetDefaultValue(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            using (WGidrs_string miargout_2 = new WGidrs_string(miargout_, true))
            {
                string argout = miargout_2.GetBuffer();
                return argout;
            }
        }

        internal uint GetPartsCount()
        {
            idrs_exception exp = new idrs_exception();
            // The count is returned only after the error check, so a failing call never yields a
            // value to the caller.
            uint argout = CFormCombedTextField_GetPartsCount(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            return argout;
        }

        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception exp = new idrs_exception();
            IDRS_RECT miargout_stBoundingBox = CFormCombedTextField_GetBoundingBox(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // The IDRS_RECT returned by value is turned into a new CIDRSRect, so each call hands
            // back a separate managed object.
            CIDRSRect argout = new CIDRSRect(miargout_stBoundingBox);
            return argout;
        }

        internal string GetAlternateName()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr miargout_strAlternateName = CFormCombedTextField_GetAlternateName(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            using (WGidrs_string miargout_strAlternateName2 = new WGidrs_string(miargout_strAlternateName, true))
            {
                string argout = miargout_strAlternateName2.GetBuffer();
                return argout;
            }
        }

        internal void SetValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            // Converts the managed text to a WGidrs_string for the call. Its pointer is only used
            // inside the using block, where the wrapper is still alive.
            using (WGidrs_string wgint_argValue = new WGidrs_string(argValue))
            {
                CFormCombedTextField_SetValue(m_classPointer, wgint_argValue.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        internal void SetDefaultValue(string argValue)
        {
            idrs_exception exp = new idrs_exception();
            using (WGidrs_string wgint_argValue = new WGidrs_string(argValue))
            {
                CFormCombedTextField_SetDefaultValue(m_classPointer, wgint_argValue.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        internal void SetPartsCount(uint argCount)
        {
            idrs_exception exp = new idrs_exception();
            // The count is forwarded unchanged; any limits on it are applied by the native side
            // and show up as a thrown CIDRSException.
            CFormCombedTextField_SetPartsCount(m_classPointer, argCount ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
        }

        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception exp = new idrs_exception();
            // The managed rectangle is marshalled into a struct passed by reference. After the
            // call succeeds, Update copies the struct back into the caller's CIDRSRect, so the
            // argument reflects whatever the native side stored.
            IDRS_RECT instBoundingBox = new IDRS_RECT(stBoundingBox);
            CFormCombedTextField_SetBoundingBox(m_classPointer, ref instBoundingBox ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            stBoundingBox.Update(instBoundingBox);
        }

        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception exp = new idrs_exception();
            using (WGidrs_string wgint_strAlternateName = new WGidrs_string(strAlternateName))
            {
                CFormCombedTextField_SetAlternateName(m_classPointer, wgint_strAlternateName.GetPointer() ,ref exp);
                if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            }
        }

        /// <summary>
        /// Does not set a pointer. A native object must be attached through Create or SetPointer
        /// before the other methods are used, because they all pass m_classPointer straight to the
        /// native library.
        /// </summary>
        internal WGFormCombedTextField()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Skips the native destroy for a pointer this wrapper does not own or has already
            // released.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) { return; }

            idrs_exception exp = new idrs_exception();
            CFormCombedTextField_Destroy(m_classPointer ,ref exp);
            if (exp.ErrorCode != 0) { throw new CIDRSException(exp); }
            // Reset only after a successful destroy, so a repeated Destroy or Dispose returns
            // early instead of freeing the same object twice.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // Destroy runs first; if it throws, GC.SuppressFinalize is skipped.
            Destroy();
            GC.SuppressFinalize(this);

        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Attaches a pointer as not owned. The ownership flag is cleared, so Destroy will leave
        /// this object alone.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
