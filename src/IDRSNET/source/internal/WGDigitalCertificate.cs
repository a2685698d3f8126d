/*
 * Wraps a native digital-certificate object behind an IntPtr handle and exposes its issuer and
 * serial-number data as byte arrays. An instance either adopts an existing handle (the constructor
 * taking ptr, or SetPointer) or makes a new one with Create. Destroy frees the native object only
 * on the Create path, or when the constructor was called with isFromCreate true. Each accessor
 * passes a fresh idrs_exception to the native export and turns a nonzero ErrorCode into a
 * CIDRSException before any result is used. Dispose runs Destroy and then suppresses finalization.
 */
namespace IDRSNET {
    using System;
    using System.Runtime.InteropServices;

    internal class WGDigitalCertificate : WrapperGlue, IDisposable {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalCertificate_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalCertificate_Destroy(System.IntPtr argCDigitalCertificate, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalCertificate_SetIssuerData(System.IntPtr argCDigitalCertificate, System.IntPtr argIssuerData, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalCertificate_GetIssuerData(System.IntPtr argCDigitalCertificate, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDigitalCertificate_SetSerialNumberData(System.IntPtr argCDigitalCertificate, System.IntPtr argSerialNumberData, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDigitalCertificate_GetSerialNumberData(System.IntPtr argCDigitalCertificate, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing native handle; with the default isFromCreate false, Destroy later
        /// leaves it alone, so freeing it stays with whoever made it.
        /// </summary>
        internal WGDigitalCertificate(System.IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal System.IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // The flag is cleared before the native call so that, if creation fails and throws,
            // Destroy will not try to free whatever handle came back.
            m_isClassPointerFromCreate = false;
            m_classPointer = CDigitalCertificate_Create(ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Ownership is claimed only after the error check passes.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void SetIssuerData(byte[] argIssuerData)
        {
            idrs_exception exception = new idrs_exception();
            // A null array is passed as IntPtr.Zero; otherwise the bytes are handed over through
            // WGMemoryBuffer.GetWGMemoryStream.
            CDigitalCertificate_SetIssuerData(m_classPointer, argIssuerData != null ? WGMemoryBuffer.GetWGMemoryStream(argIssuerData) : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal byte[] GetIssuerData()
        {
            idrs_exception exception = new idrs_exception();
            // The error check comes before WGMemoryBuffer.GetBytes, so the handle returned by a
            // failed call is never read.
            var ptrRetVal = CDigitalCertificate_GetIssuerData(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return WGMemoryBuffer.GetBytes(ptrRetVal);
        }

        internal void SetSerialNumberData(byte[] argSerialNumberData)
        {
            idrs_exception exception = new idrs_exception();
            // Same null-to-IntPtr.Zero mapping as SetIssuerData.
            CDigitalCertificate_SetSerialNumberData(m_classPointer, argSerialNumberData != null ? WGMemoryBuffer.GetWGMemoryStream(argSerialNumberData) : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }

        internal byte[] GetSerialNumberData()
        {
            idrs_exception exception = new idrs_exception();
            var ptrRetVal = CDigitalCertificate_GetSerialNumberData(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return WGMemoryBuffer.GetBytes(ptrRetVal);
        }


        internal WGDigitalCertificate()
        {
            WrapperGlue.SetDllImportResolver();
        }

        internal void Destroy()
        {

            // Destroy does nothing for borrowed handles or for one already destroyed; for example,
            // a second Dispose finds m_classPointer zero and returns at once.
            if (m_isClassPointerFromCreate == false || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }

            idrs_exception exception = new idrs_exception();
            CDigitalCertificate_Destroy(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // The handle is zeroed only after a successful native destroy, so a failed destroy
            // leaves it in place and the next Destroy tries again.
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

        /// <summary>
        /// The new handle is treated as borrowed, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(System.IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
