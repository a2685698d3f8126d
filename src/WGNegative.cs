/*
 * Wraps the native negative operation of the idrs library, which is applied to an image, or with
 * the polygon overloads to an image and a polygon. Instance overloads go through a native negative
 * object that this wrapper creates with Create or adopts by pointer. Static overloads take the
 * CIDRS handle and need no instance. Ownership works as in the other glue classes: Destroy
 * releases the object only when this wrapper's Create made it.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using IDRSNET;

namespace IDRSNET
{
    //This is a wrapper glue file to access native export functions from idrs.dll
    internal class WGNegative : WrapperGlue, IDisposable
    {

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CNegative_Create(IntPtr argIDRS, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void CNegative_Destroy(IntPtr argCNegative, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 IsNullObject(IntPtr argCObjPtr);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Negative", CallingConvention = CallingConvention.Cdecl)]
        static extern void CNegative_Negative(IntPtr argCNegative, IntPtr argImage, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Negative2", CallingConvention = CallingConvention.Cdecl)]
        static extern void CNegative_Negative2(IntPtr argCNegative, IntPtr argImage, IntPtr argPolygon, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Negative3", CallingConvention = CallingConvention.Cdecl)]
        static extern void CNegative_Negative3(IntPtr argIDRS, IntPtr argImage, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CNegative_Negative4", CallingConvention = CallingConvention.Cdecl)]
        static extern void CNegative_Negative4(IntPtr argIDRS, IntPtr argImage, IntPtr argPolygon, ref idrs_exception pargException);





        //-------------------------------------------------------------------------------------------

        internal WGNegative(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// A null CIDRS is passed on as a zero pointer rather than rejected here; the native side
        /// decides whether that is an error.
        /// </summary>
        internal IntPtr Create(CIDRS argIDRS)
        {
            idrs_exception exception = new();

            // Cleared first, so a failed creation leaves the flag false and Destroy will not
            // release the stored value.
            m_isClassPointerFromCreate = false;
            m_classPointer = CNegative_Create(argIDRS==null?IntPtr.Zero:argIDRS.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Uses the stored native negative object; a null image reaches the native call as a zero
        /// pointer.
        /// </summary>
        internal void Negative(CImage argImage)
        {
            idrs_exception exception = new();

            CNegative_Negative(m_classPointer, argImage==null?IntPtr.Zero:argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
        }

        /// <summary>
        /// The polygon overload goes to a separate export; a null polygon is passed as a zero
        /// pointer rather than falling back to the image-only export.
        /// </summary>
        internal void Negative(CImage argImage, CPolygon argPolygon)
        {
            idrs_exception exception = new();

            CNegative_Negative2(m_classPointer, argImage==null?IntPtr.Zero:argImage.GetPointer(), argPolygon==null?IntPtr.Zero:argPolygon.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
        }

        /// <summary>
        /// No constructor runs before a static call, so the method calls SetDllImportResolver
        /// itself before its native import is used.
        /// </summary>
        internal static void Negative(CIDRS argIDRS, CImage argImage)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new();

            // The CIDRS pointer takes the place of a negative object pointer here, so no instance
            // has to be created or destroyed.
            CNegative_Negative3(argIDRS==null?IntPtr.Zero:argIDRS.GetPointer(), argImage==null?IntPtr.Zero:argImage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
        }

        internal static void Negative(CIDRS argIDRS, CImage argImage, CPolygon argPolygon)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new();

            // Three arguments may each be null, and each is mapped to a zero pointer on its own.
            CNegative_Negative4(argIDRS==null?IntPtr.Zero:argIDRS.GetPointer(), argImage==null?IntPtr.Zero:argImage.GetPointer(), argPolygon==null?IntPtr.Zero:argPolygon.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
        }





        internal WGNegative()
        {
            WrapperGlue.SetDllImportResolver();
        }

        //Call idrs destroy on explicit delete
        internal void Destroy()
        {
            // Only objects made through this wrapper's Create are released; adopted pointers are
            // left to their owner.
            if (!m_isClassPointerFromCreate)  return;

            if (m_classPointer == IntPtr.Zero)   return;

            idrs_exception exception = new();

            CNegative_Destroy(m_classPointer, ref exception);
            // On an error the pointer stays set, so the wrapper still holds it after the
            // exception.
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()  { return m_classPointer; }

        /// <summary>
        /// Adopting a pointer clears the ownership flag, so Dispose will not release that object.
        /// </summary>
        internal void SetPointer(IntPtr ptr) { m_classPointer = ptr;   m_isClassPointerFromCreate = false; }

    }
}
