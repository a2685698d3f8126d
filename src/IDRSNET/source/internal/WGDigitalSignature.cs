/*
 * Wraps a native digital-signature object and exposes its signature content, its certificate and a
 * page index. Ownership works as in the other wrappers: Create, or the constructor with
 * isFromCreate true, makes Destroy free the native object, while adopted or SetPointer handles are
 * left alone. The object-valued getters wrap the returned handle in a CSignatureContent or
 * CDigitalCertificate, then ask the native IsNullObject whether it is empty and return null in
 * that case. The setters pass the argument's own handle, so no managed copy is made.
 */
namespace IDRSNET {
    using System;
    using System.Runtime.InteropServices;

    internal class WGDigitalSignature : WrapperGlue, IDisposable {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalSignature_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalSignature_Destroy(System.IntPtr argCDigitalSignature, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalSignature_SetSignatureContent(System.IntPtr argCDigitalSignature, System.IntPtr argSignatureContent, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalSignature_GetSignatureContent(System.IntPtr argCDigitalSignature, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalSignature_SetDigitalCertificate(System.IntPtr argCDigitalSignature, System.IntPtr argDigitalCertificate, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalSignature_GetDigitalCertificate(System.IntPtr argCDigitalSignature, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalSignature_SetPageIndex(System.IntPtr argCDigitalSignature, uint uiPageIndex, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CDigitalSignature_GetPageIndex(System.IntPtr argCDigitalSignature, ref idrs_exception pargException);

        internal WGDigitalSignature(System.IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal System.IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // The flag is cleared first so that a failed native create is never marked as owned.
            m_isClassPointerFromCreate = false;
            m_classPointer = CDigitalSignature_Create(ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void SetSignatureContent(CSignatureContent argSignatureContent)
        {
            idrs_exception exception = new idrs_exception();
            // A null argument becomes IntPtr.Zero; a non-null wrapper contributes its current
            // handle through GetPointer.
            CDigitalSignature_SetSignatureContent(m_classPointer, argSignatureContent != null ? argSignatureContent.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal CSignatureContent GetSignatureContent()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDigitalSignature_GetSignatureContent(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // The wrapper is created with the second argument true before the emptiness test. If
            // IsNullObject then returns 1, the wrapper is disposed and the caller gets null
            // instead of a wrapper around an empty object.
            CSignatureContent objRetVal = new CSignatureContent(ptrRetVal, true);

            // Only a result of exactly 1 counts as empty; any other value returns the wrapper.
            if (IsNullObject(ptrRetVal) == 1) {
                objRetVal.Dispose();
                return null;
            }

            return objRetVal;
        }

        internal void SetDigitalCertificate(CDigitalCertificate argDigitalCertificate)
        {
            idrs_exception exception = new idrs_exception();
            // Same null-to-IntPtr.Zero mapping as SetSignatureContent, here with the certificate
            // wrapper's handle.
            CDigitalSignature_SetDigitalCertificate(m_classPointer, argDigitalCertificate != null ? argDigitalCertificate.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal CDigitalCertificate GetDigitalCertificate()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDigitalSignature_GetDigitalCertificate(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Mirrors GetSignatureContent: if IsNullObject reports 1 for the returned handle, the
            // new CDigitalCertificate is disposed and null is returned.
            CDigitalCertificate objRetVal = new CDigitalCertificate(ptrRetVal, true);

            if (IsNullObject(ptrRetVal) == 1) {
                objRetVal.Dispose();
                return null;
            }

            return objRetVal;
        }

        internal void SetPageIndex(uint uiPageIndex)
        {
            idrs_exception exception = new idrs_exception();
            // The unsigned page index is passed straight through with no range check here; any
            // rejection arrives through the exception structure.
            CDigitalSignature_SetPageIndex(m_classPointer, uiPageIndex, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal uint GetPageIndex()
        {
            idrs_exception exception = new idrs_exception();
            // The returned value is used only after the error check; on failure it is discarded
            // and a CIDRSException is thrown.
            uint uiRetVal = CDigitalSignature_GetPageIndex(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return uiRetVal;
        }


        internal WGDigitalSignature()
        {
            WrapperGlue.SetDllImportResolver();
        }

        internal void Destroy()
        {

            // Borrowed and already destroyed handles are skipped, so calling Dispose twice frees
            // the native signature only once.
            if (m_isClassPointerFromCreate == false || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }

            idrs_exception exception = new idrs_exception();
            CDigitalSignature_Destroy(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // The handle is zeroed only after success, so a failed destroy keeps it for a later
            // retry.
            m_classPointer = System.IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal System.IntPtr GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(System.IntPtr ptr)
        {
            // The adopted handle is borrowed, so Destroy will not free it.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
