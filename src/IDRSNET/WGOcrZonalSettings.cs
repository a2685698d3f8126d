/*
 * Wraps a native zonal OCR settings object held by pointer and passes reads and writes of its
 * context and zone list to the idrs library through P/Invoke. Every call passes a fresh
 * idrs_exception by reference and turns a nonzero ErrorCode into a CIDRSException. Ownership is
 * tracked by m_isClassPointerFromCreate: a successful Create, or the pointer constructor with
 * isFromCreate true, lets Destroy release the native object, while SetPointer clears that right.
 * The zone list from GetZones is cached in m_objarrGetZones, and Destroy disposes it before
 * releasing the settings object.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    //-------------------------------------------------------------------------
    // Class: WGOcrZonalSettings
    //
    //-------------------------------------------------------------------------
    internal class WGOcrZonalSettings : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached wrapper for the zone array from GetZones; it is reused while the native handle
        /// stays the same and disposed by Destroy.
        /// </summary>
        internal CIDRSObjArray<COcrZoneDescription> m_objarrGetZones;

        /// <summary>
        /// Releases a native array handle; GetZones calls it when the handle it just received is
        /// not kept in the cache.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy( IntPtr pargArray,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZonalSettings_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZonalSettings_Destroy(IntPtr argCOcrZonalSettings,
        ref idrs_exception pargException);
        /// <summary>
        /// Returns 1 when a native handle denotes a null object; GetContext uses this to return
        /// null instead of a wrapper.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZonalSettings_GetContext(IntPtr argCOcrZonalSettings,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZonalSettings_SetContext(IntPtr argCOcrZonalSettings, 
        IntPtr argContext,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr COcrZonalSettings_GetZones(IntPtr argCOcrZonalSettings,
        ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void COcrZonalSettings_SetZones(IntPtr argCOcrZonalSettings, 
        IntPtr argxZones,
        ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native pointer; pass isFromCreate true only when this wrapper should
        /// release it in Destroy.
        /// </summary>
        internal WGOcrZonalSettings(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // The flag stays false until the native create succeeds, so a failed create leaves
            // Destroy with nothing to release.
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrZonalSettings_Create(ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal COcrContext GetContext()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = COcrZonalSettings_GetContext(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The wrapper is built before the null test and disposed again when IsNullObject
            // reports 1, so callers get null rather than a wrapper around a null native object.
            COcrContext objResult = new COcrContext(result, true);
            if (1 == IsNullObject(result))
            {
                objResult.Dispose();
                return null;
            }
            else
                return objResult;
        }

        internal void SetContext(COcrContext argContext)
        {
            idrs_exception exception = new idrs_exception();
            // A null context is sent as a zero pointer.
            COcrZonalSettings_SetContext(m_classPointer, argContext == null ? (IntPtr)0 : argContext.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }
        internal CIDRSObjArray<COcrZoneDescription> GetZones()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr result = COcrZonalSettings_GetZones(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Three cases: with no cache yet the new handle is wrapped; if IsArrayPtrDifferent
            // reports a different handle, a new wrapper replaces the cache; otherwise the handle
            // just returned is released with ArrayInterface_Destroy and the cached wrapper is
            // returned, so repeated calls give back the same object.
            if (m_objarrGetZones == null)
                m_objarrGetZones = new CIDRSObjArray<COcrZoneDescription>(result, true);
            else if (m_objarrGetZones.IsArrayPtrDifferent(result))
            {
                // The new wrapper takes the cache slot; Destroy disposes only the wrapper held
                // there at that time.
                var objarr = new CIDRSObjArray<COcrZoneDescription>(result, true);
                m_objarrGetZones = objarr;
            }
            else
            {
                ArrayInterface_Destroy(result, ref exception);
                if (exception.ErrorCode != 0)
                    throw new CIDRSException(exception);
            }
            return m_objarrGetZones;
        }
        internal void SetZones(CIDRSObjArray<COcrZoneDescription> argxZones)
        {
            idrs_exception exception = new idrs_exception();
            // argxZones must not be null: unlike the other setters it has no zero-pointer mapping,
            // so a null argument throws before the native call.
            COcrZonalSettings_SetZones(m_classPointer, argxZones.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        internal WGOcrZonalSettings()
        {
            SetDllImportResolver();

        }

        internal void Destroy()
        {
            // Borrowed or already released pointers return early; after Create and one Dispose the
            // pointer is zero, so a second Dispose stops here.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            // The cached zone array is disposed before the native settings object it came from is
            // destroyed.
            if (null!=m_objarrGetZones)
                m_objarrGetZones.Dispose();
            idrs_exception exception = new idrs_exception();
            COcrZonalSettings_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The pointer is zeroed only after success; if the native destroy reports an error,
            // the exception leaves the pointer set.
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
