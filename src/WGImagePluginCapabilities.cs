/*
 * Wraps a native collection of plugin capability objects and forwards adding, indexing, counting,
 * removing and load/save queries to the "idrs" library. The collection is either created here
 * through Create or adopted from an existing pointer. Capabilities cross the boundary as raw
 * pointers taken from each CImagePluginCapability's GetPointer, and pointers read back are wrapped
 * in new managed objects. Each native failure arrives in an idrs_exception passed by reference and
 * is raised as a CIDRSException. Only a handle from Create, or one passed in with isFromCreate
 * true, is freed by Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
     internal class WGImagePluginCapabilities : WrapperGlue, IDisposable 
     {
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePluginCapabilities_Create(ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapabilities_Destroy(IntPtr argCImagePluginCapabilities, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_Add", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapabilities_Add(IntPtr argCImagePluginCapabilities, IntPtr argCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_Add2", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapabilities_Add2(IntPtr argCImagePluginCapabilities, IntPtr[] xCapabilities, UInt32 uiCapabilitiesCount, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_GetAt", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePluginCapabilities_GetAt(IntPtr argCImagePluginCapabilities, UInt32 uiIndex, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_GetCount", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePluginCapabilities_GetCount(IntPtr argCImagePluginCapabilities, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_RemoveAt", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapabilities_RemoveAt(IntPtr argCImagePluginCapabilities, UInt32 uiIndex, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_RemoveAll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapabilities_RemoveAll(IntPtr argCImagePluginCapabilities, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_CanLoad", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CImagePluginCapabilities_CanLoad(IntPtr argCImagePluginCapabilities, IntPtr argImageLoadOptions, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapabilities_CanSave", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CImagePluginCapabilities_CanSave(IntPtr argCImagePluginCapabilities, IntPtr argImageSaveOptions, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing pointer. It owns that pointer only when isFromCreate is true, which
        /// makes Destroy free it.
        /// </summary>
        internal WGImagePluginCapabilities(IntPtr ptr, bool isFromCreate = false) 
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Ownership is cleared before the native call and set only after it succeeds, so a failed
        /// create leaves a wrapper that Destroy will not try to free. The new handle is also
        /// returned to the caller.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exc = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CImagePluginCapabilities_Create(ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void Add(CImagePluginCapability argCapability)
        {
            idrs_exception exc = new idrs_exception();      
            // A null capability is sent as IntPtr.Zero rather than rejected on the managed side.
            CImagePluginCapabilities_Add(m_classPointer, argCapability == null ? IntPtr.Zero : argCapability.GetPointer(), ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal void Add(CImagePluginCapability[] xCapabilities)
        {
            idrs_exception exc = new idrs_exception();      

            // Builds a parallel array of native pointers, one per element, and passes its length
            // as the count. An empty array sends a count of 0. A null element throws when its
            // GetPointer is called, before any native call.
            var nativexCapabilities = new System.IntPtr[xCapabilities.Length];
            for (int i = 0; i < xCapabilities.Length; i++)
            {
                nativexCapabilities[i] = xCapabilities[i].GetPointer();
            }

            CImagePluginCapabilities_Add2(m_classPointer, nativexCapabilities, (UInt32)xCapabilities.Length, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal CImagePluginCapability GetAt(UInt32 uiIndex)
        {
            idrs_exception exc = new idrs_exception();
            var ptr = CImagePluginCapabilities_GetAt(m_classPointer, uiIndex, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // The wrapper is built with the ownership flag set before the null check. When
            // IsNullObject returns 1, the wrapper is disposed at once and null is returned, so
            // callers get null instead of a wrapper around a native null object.
            CImagePluginCapability result = new CImagePluginCapability(ptr, true); 
            if(IsNullObject(ptr) == 1)
            {
                result.Dispose();
                return null;
            }
            return result;
        }

        internal UInt32 GetCount()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePluginCapabilities_GetCount(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        internal void RemoveAt(UInt32 uiIndex)
        {
            idrs_exception exc = new idrs_exception();      
            // The index goes to the native side unchecked, so an out-of-range index shows up only
            // through the exception the export reports.
            CImagePluginCapabilities_RemoveAt(m_classPointer, uiIndex, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal void RemoveAll()
        {
            idrs_exception exc = new idrs_exception();      
            CImagePluginCapabilities_RemoveAll(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal bool CanLoad(CImageLoadOptions argImageLoadOptions)
        {
            idrs_exception exc = new idrs_exception();
            // A null options object is sent as IntPtr.Zero.
            var nativeResult = CImagePluginCapabilities_CanLoad(m_classPointer, argImageLoadOptions == null ? IntPtr.Zero : argImageLoadOptions.GetPointer(), ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Any nonzero native result, such as 1 or -1, maps to true, and only 0 maps to false.
            return nativeResult != 0 ? true : false;
        }

        internal bool CanSave(CImageSaveOptions argImageSaveOptions)
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePluginCapabilities_CanSave(m_classPointer, argImageSaveOptions == null ? IntPtr.Zero : argImageSaveOptions.GetPointer(), ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult != 0 ? true : false;
        }

        /// <summary>
        /// Runs only the resolver setup and leaves the handle unset, so Create or SetPointer must
        /// come before any member that uses m_classPointer.
        /// </summary>
        internal WGImagePluginCapabilities() 
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Frees only an owned, nonzero handle. Adopted handles and already-destroyed ones return
        /// early.
        /// </summary>
        internal void Destroy()
        {
            if(m_isClassPointerFromCreate == false)
            {
                // Not a handle created by this class
                return;        
            }
            if(m_classPointer == IntPtr.Zero)
            {
                // NULL handle, nothing to destroy
                return;
            }
            idrs_exception exc = new idrs_exception();
            CImagePluginCapabilities_Destroy(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Clearing the handle after a successful destroy lets repeated Dispose calls stop at
            // the null check. On a native error the handle stays set.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose() 
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
 
        /// <summary>
        /// Returns the raw handle, as the public wrappers do when passing this collection to other
        /// native calls. Ownership is not transferred.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Adopts a new handle without ownership. Any handle this wrapper owned before is not
        /// destroyed.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
     }
}
