/*
 * Wraps a native OCR zone description, a zone type paired with a polygon region, and passes reads
 * and writes of both to the idrs library through P/Invoke. It can be built empty, from a type and
 * a rectangle, or from a type and a polygon, and each form uses its own native create entry point.
 * Every call sends a fresh idrs_exception by reference and converts a nonzero ErrorCode into a
 * CIDRSException. Ownership follows m_isClassPointerFromCreate: a successful Create, or the
 * pointer constructor with isFromCreate true, lets Destroy free the native object, while
 * SetPointer does not.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    //-------------------------------------------------------------------------
    // Class: WGOcrZoneDescription
    //
    //-------------------------------------------------------------------------
    internal class WGOcrZoneDescription : WrapperGlue, IDisposable
    {

        /// <summary>
        /// Three create entry points back the three Create overloads: empty, type with rectangle,
        /// and type with polygon.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZoneDescription_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZoneDescription_Create2(ZoneType evZoneType,
        ref IDRS_RECT rcZone,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZoneDescription_Create3(ZoneType evZoneType,
        IntPtr argPolygon,
        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZoneDescription_Destroy(IntPtr argCOcrZoneDescription,
        ref idrs_exception pargException);
        /// <summary>
        /// Returns 1 for a native handle that denotes a null object; GetZone uses this to return
        /// null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ZoneType COcrZoneDescription_GetType(IntPtr argCOcrZoneDescription,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZoneDescription_SetType(IntPtr argCOcrZoneDescription, 
        ZoneType evZoneType,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZoneDescription_GetZone(IntPtr argCOcrZoneDescription,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZoneDescription_SetZone(IntPtr argCOcrZoneDescription, 
        IntPtr argZone,
        ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native pointer; isFromCreate decides whether Destroy may release it.
        /// </summary>
        internal WGOcrZoneDescription(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // The flag is cleared first and set true only after success, so a throw from the
            // native create leaves Destroy with nothing to release.
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrZoneDescription_Create(ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IntPtr Create(ZoneType evZoneType, CIDRSRect rcZone)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // The managed rectangle is copied into an IDRS_RECT struct, which is passed to the
            // native call by reference.
            IDRS_RECT rcZone_struct = new IDRS_RECT(rcZone);
            m_classPointer = COcrZoneDescription_Create2(evZoneType, ref rcZone_struct, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            // Because the struct went by reference, any values the native call left in it are
            // copied back into the caller's CIDRSRect.
            rcZone.Update(rcZone_struct);
            return m_classPointer;
        }
        internal IntPtr Create(ZoneType evZoneType, CPolygon argPolygon)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // A null polygon is sent as a zero pointer; ownership is marked in the same way as in
            // the other overloads.
            m_classPointer = COcrZoneDescription_Create3(evZoneType, argPolygon == null ? (IntPtr)0 : argPolygon.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// This parameterless method hides Object.GetType on this class, so GetType called through
        /// a WGOcrZoneDescription reference returns the ZoneType, not the runtime Type.
        /// </summary>
        internal ZoneType GetType()
        {
            idrs_exception exception = new idrs_exception();
            ZoneType result = COcrZoneDescription_GetType(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        internal void SetType(ZoneType evZoneType)
        {
            idrs_exception exception = new idrs_exception();
            COcrZoneDescription_SetType(m_classPointer, evZoneType, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CPolygon GetZone()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = COcrZoneDescription_GetZone(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // A new wrapper is built for each call and disposed again when IsNullObject reports 1,
            // so a missing polygon comes back as null.
            CPolygon objResult = new CPolygon(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetZone(CPolygon argZone)
        {
            idrs_exception exception = new idrs_exception();
            // A null polygon is sent as a zero pointer.
            COcrZoneDescription_SetZone(m_classPointer, argZone == null ? (IntPtr)0 : argZone.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /// <summary>
        /// Sets up only the import resolver; the native pointer must come from a Create overload or
        /// SetPointer before other calls.
        /// </summary>
        internal WGOcrZoneDescription()
        {
            SetDllImportResolver();

        }

        internal void Destroy()
        {
            // Borrowed or already released pointers return early; after Create and one Dispose the
            // pointer is zero, so a second Dispose stops here.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            idrs_exception exception = new idrs_exception();
            COcrZoneDescription_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The pointer is zeroed only after success; a reported native error throws and leaves
            // it set.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            // Destroy runs first, so if the native destroy throws, GC.SuppressFinalize is skipped.
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// A pointer attached this way is not owned, so Destroy will not release it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
