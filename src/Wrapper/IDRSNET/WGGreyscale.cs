/*
 * Wraps a native greyscale object and offers two ways to convert an image. A static call needs
 * only the engine handle and the image. An instance call goes through a native object made by
 * Create from that engine handle. Failures come back through an idrs_exception filled by native
 * code and are rethrown as CIDRSException. Destroy and Dispose release only a pointer obtained
 * from Create.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGGreyscale : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CGreyscale_Create(
            System.IntPtr argIDRS,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CGreyscale_Destroy(
            System.IntPtr argCGreyscale,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CGreyscale_Greyscale(
            System.IntPtr argIDRS,
            System.IntPtr argImage,
            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CGreyscale_Greyscale2(
            System.IntPtr argCGreyscale,
            System.IntPtr argImage,
            ref idrs_exception pargException);

        internal WGGreyscale(System.IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIDRS)
        {
            idrs_exception Exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer =
                                CGreyscale_Create(
                                (argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer()),
                                ref
                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // Ownership is set only after the error check, so a failed Create leaves nothing for
            // Destroy to free.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal static void Greyscale(
            CIDRS argIDRS,
            CImage argImage)
        {
            // The static path runs without any constructor, so it registers the library resolver
            // itself before the first native call.
            SetDllImportResolver();
            idrs_exception Exception = new idrs_exception();

            CGreyscale_Greyscale(
                                                (argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer()),
                                                (argImage == null ? IntPtr.Zero : argImage.GetPointer()),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal void Greyscale(CImage argImage)
        {
            idrs_exception Exception = new idrs_exception();

            // Uses the pointer held by this wrapper, which comes from Create, SetPointer or the
            // pointer constructor. The image goes to that native object instead of to an engine
            // handle.
            CGreyscale_Greyscale2(
                                                m_classPointer,
                                                (argImage == null ? IntPtr.Zero : argImage.GetPointer()),
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }
        }

        internal WGGreyscale()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed or already destroyed pointers are skipped, so repeated Dispose calls make
            // at most one native destroy call.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            idrs_exception Exception = new idrs_exception();

            CGreyscale_Destroy(
                                                m_classPointer,
                                                ref
                                                    Exception);
            if (Exception.ErrorCode != 0)
            {
                throw new CIDRSException(Exception);
            }

            // The pointer is cleared only after a successful destroy. On error it stays set and
            // the exception propagates.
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
            // A pointer set here is treated as not owned, and this wrapper will not destroy it.
            m_classPointer = ptr;

            m_isClassPointerFromCreate = false;
        }
    }
}
