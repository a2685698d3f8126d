/*
 * Wraps one native form text field object in a managed class, and turns each property read or
 * write into a single P/Invoke call into the "idrs" library. Every call gives the native side a
 * fresh idrs_exception, then checks its ErrorCode and throws CIDRSException when it is nonzero.
 * Strings cross the boundary through WGidrs_string, booleans as 0 or 1 ints, and the bounding box
 * as an IDRS_RECT struct. Destroy and Dispose free the stored pointer only when it came from
 * Create; pointers passed to the constructor or to SetPointer are treated as owned elsewhere.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGFormTextField : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormTextField_Create(
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_Destroy(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormTextField_GetValue(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormTextField_GetDefaultValue(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormTextField_GetMultiline(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.UInt32 CFormTextField_GetMaxLength(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CFormTextField_GetBoundingBox(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormTextField_GetAlternateName(
            System.IntPtr argCFormTextField,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetValue(
            System.IntPtr argCFormTextField,
            System.IntPtr argValue,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetDefaultValue(
            System.IntPtr argCFormTextField,
            System.IntPtr argValue,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetMultiline(
            System.IntPtr argCFormTextField,
            int bValue,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetMaxLength(
            System.IntPtr argCFormTextField,
            System.UInt32 argMaxLength,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetBoundingBox(
            System.IntPtr argCFormTextField,
            ref IDRS_RECT stBoundingBox,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormTextField_SetAlternateName(
            System.IntPtr argCFormTextField,
            System.IntPtr strAlternateName,
            ref idrs_exception pargException);

        /// <summary>
        /// Attaches an existing native pointer. With the default isFromCreate of false, Destroy
        /// leaves that object alone; passing true makes this wrapper responsible for releasing it.
        /// </summary>
        internal WGFormTextField(System.IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Stores the new native pointer and also returns it, so the caller can keep it.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception Exception = new idrs_exception();

            // The flag is cleared before the native call, so if creation fails and the exception
            // below is thrown, Destroy will not try to free whatever pointer ends up stored.
            m_isClassPointerFromCreate = false;
            m_classPointer =
                                CFormTextField_Create(
                                ref
                                    Exception);
            // A nonzero ErrorCode means the native call failed. The pointer just stored is then
            // neither marked as created nor returned.
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // Only a successful Create marks the pointer as owned, and that flag is what lets
            // Destroy release it later.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal string GetValue()
        {
            idrs_exception Exception = new idrs_exception();

            IntPtr pResult =
                                CFormTextField_GetValue(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The returned native string is wrapped, and the using declaration disposes the
            // wrapper when the method exits. GetBuffer has already produced the managed string
            // that goes back to the caller by then.
            using var ret = new WGidrs_string(pResult, true);
            return ret.GetBuffer();
        }

        internal string GetDefaultValue()
        {
            idrs_exception Exception = new idrs_exception();

            IntPtr pResult =
                                CFormTextField_GetDefaultValue(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // Follows the same wrap, read, then dispose sequence as GetValue.
            using var ret = new WGidrs_string(pResult, true);
            return ret.GetBuffer();
        }

        internal bool GetMultiline()
        {
            idrs_exception Exception = new idrs_exception();

            int pRawResult =
                                CFormTextField_GetMultiline(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The native side reports the flag as an int, and any nonzero value maps to true, not
            // only 1. For example, 2 or -1 also read as true.
            return pRawResult != 0;
        }

        internal uint GetMaxLength()
        {
            idrs_exception Exception = new idrs_exception();

            uint pResult =
                                CFormTextField_GetMaxLength(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The native unsigned value is returned unchanged, so the full range from 0 to
            // 4294967295 passes through with no conversion.
            return pResult;
        }

        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception Exception = new idrs_exception();

            IDRS_RECT pResult =
                                CFormTextField_GetBoundingBox(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The IDRS_RECT returned by value is wrapped in a new CIDRSRect for the caller.
            return new CIDRSRect(pResult);
        }

        internal string GetAlternateName()
        {
            idrs_exception Exception = new idrs_exception();

            IntPtr pResult =
                                CFormTextField_GetAlternateName(
                                m_classPointer,
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            using var ret = new WGidrs_string(pResult, true);
            return ret.GetBuffer();
        }

        internal void SetValue(string argValue)
        {
            idrs_exception Exception = new idrs_exception();

            // The managed string is turned into a native string wrapper whose pointer the native
            // call receives. The using declaration disposes that wrapper only when the method
            // exits, after the call and the error check.
            using var valueidrs_string = new WGidrs_string(argValue);
            CFormTextField_SetValue(
                                                m_classPointer,
                                                valueidrs_string.GetPointer(),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal void SetDefaultValue(string argValue)
        {
            idrs_exception Exception = new idrs_exception();

            using var valueidrs_string = new WGidrs_string(argValue);
            CFormTextField_SetDefaultValue(
                                                m_classPointer,
                                                valueidrs_string.GetPointer(),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal void SetMultiline(bool bValue)
        {
            idrs_exception Exception = new idrs_exception();

            // The bool is sent as 1 for true and 0 for false, which matches the int that
            // GetMultiline reads back.
            CFormTextField_SetMultiline(
                                                m_classPointer,
                                                bValue ? 1 : 0,
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal void SetMaxLength(uint argMaxLength)
        {
            idrs_exception Exception = new idrs_exception();

            CFormTextField_SetMaxLength(
                                                m_classPointer,
                                                argMaxLength,
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal void SetBoundingBox(CIDRSRect stBoundingBox)
        {
            idrs_exception Exception = new idrs_exception();

            // The managed rectangle is converted into an IDRS_RECT so it can be passed by
            // reference to native code.
            var stBoundingBoxstruct = new IDRS_RECT(stBoundingBox);

            CFormTextField_SetBoundingBox(
                                                m_classPointer,
                                                ref
                                                    stBoundingBoxstruct,
                                                ref
                                                    Exception);
            // If the native call fails, the exception is thrown before the write-back below, so
            // the caller's rectangle keeps its old values.
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            stBoundingBox.Update(stBoundingBoxstruct); // We need to update the caller, since the structure may have changed
        }

        internal void SetAlternateName(string strAlternateName)
        {
            idrs_exception Exception = new idrs_exception();

            using var strAlternateNameidrs_string = new WGidrs_string(strAlternateName);
            CFormTextField_SetAlternateName(
                                                m_classPointer,
                                                strAlternateNameidrs_string.GetPointer(),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        /// <summary>
        /// This constructor attaches no native object; Create or SetPointer supplies one.
        /// </summary>
        internal WGFormTextField()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed pointers and already destroyed ones are skipped. Borrowed means set by the
            // constructor without isFromCreate or by SetPointer. Because of this, calling Destroy
            // or Dispose twice makes only one native destroy call.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            idrs_exception Exception = new idrs_exception();

            CFormTextField_Destroy(
                                                m_classPointer,
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The pointer is cleared only after a successful destroy, which makes a second Destroy
            // a no-op. If the native destroy reports an error, the pointer is kept and the
            // exception propagates.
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

        internal void SetPointer(IntPtr ptr)
        {
            // The new pointer is marked as not owned, so Destroy will not free it. Destroy is not
            // called on the pointer being replaced.
            m_classPointer = ptr;

            m_isClassPointerFromCreate = false;
        }
    }
}
