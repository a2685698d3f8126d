/*
 * Wraps a native dither-removal object that is created against a CIDRS instance and then applied
 * to images. Create passes the CIDRS handle, or IntPtr.Zero for null, and takes ownership only if
 * no error is reported. RemoveDither hands an image's handle to the native object. Destroy frees
 * the native object only when this wrapper owns it.
 */
namespace IDRSNET {
    using System;
    using System.Runtime.InteropServices;

    internal class WGDitherRemoval : WrapperGlue, IDisposable {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDitherRemoval_Create(System.IntPtr argIDRS, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDitherRemoval_Destroy(System.IntPtr argCDitherRemoval, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDitherRemoval_RemoveDither(System.IntPtr argCDitherRemoval, System.IntPtr argImage, ref idrs_exception pargException);

        internal WGDitherRemoval(System.IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal System.IntPtr Create(CIDRS argIDRS)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // The CIDRS argument supplies its handle through GetPointer; a null CIDRS is sent as
            // IntPtr.Zero, and any native error about it comes back as a CIDRSException.
            m_classPointer = CDitherRemoval_Create(argIDRS != null ? argIDRS.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void RemoveDither(CImage argImage)
        {
            idrs_exception exception = new idrs_exception();
            // Nothing is returned, so the only outcome visible here is success or a
            // CIDRSException; a null image is sent as IntPtr.Zero.
            CDitherRemoval_RemoveDither(m_classPointer, argImage != null ? argImage.GetPointer() : System.IntPtr.Zero, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

        }


        internal WGDitherRemoval()
        {
            WrapperGlue.SetDllImportResolver();
        }

        internal void Destroy()
        {

            // Borrowed or already freed handles return early, so repeated Dispose calls free the
            // native object only once.
            if (m_isClassPointerFromCreate == false || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }

            idrs_exception exception = new idrs_exception();
            CDitherRemoval_Destroy(m_classPointer, ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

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
            // Adopting a handle this way gives up ownership, so Destroy leaves it alone.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
