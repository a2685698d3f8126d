/*
 * Wraps one native plugin capability: a file format, can-save and can-load flags, and an optional
 * set of image save options. The object is made by one of two Create calls or adopted from an
 * existing pointer, and each getter and setter forwards to an "idrs" export with the stored
 * handle. Booleans cross the boundary as Int32: 1 or 0 going in, and any nonzero value reads as
 * true coming out. Failures come back in an idrs_exception filled by reference and are raised as
 * CIDRSException. Only an owned, nonzero handle is freed on Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
     internal class WGImagePluginCapability : WrapperGlue, IDisposable 
     {
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePluginCapability_Create(ref idrs_exception pargException);
        /// <summary>
        /// Takes the two flags as Int32 and the save options as a raw pointer, which Create
        /// converts from bool and from the managed wrapper.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePluginCapability_Create2(ImageFormat ffFileFormat, Int32 bCanSaveFormat, Int32 bCanLoadFormat, IntPtr argImageSaveOptions, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapability_Destroy(IntPtr argCImagePluginCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_GetFileFormat", CallingConvention = CallingConvention.Cdecl)]
        private static extern ImageFormat CImagePluginCapability_GetFileFormat(IntPtr argCImagePluginCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_SetFileFormat", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapability_SetFileFormat(IntPtr argCImagePluginCapability, ImageFormat ffFileFormat, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_GetCanSave", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CImagePluginCapability_GetCanSave(IntPtr argCImagePluginCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_SetCanSave", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapability_SetCanSave(IntPtr argCImagePluginCapability, Int32 bValue, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_GetCanLoad", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CImagePluginCapability_GetCanLoad(IntPtr argCImagePluginCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_SetCanLoad", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapability_SetCanLoad(IntPtr argCImagePluginCapability, Int32 bValue, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_GetImageSaveOptions", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePluginCapability_GetImageSaveOptions(IntPtr argCImagePluginCapability, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePluginCapability_SetImageSaveOptions", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePluginCapability_SetImageSaveOptions(IntPtr argCImagePluginCapability, IntPtr argImageSaveOptions, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing pointer. Destroy frees it only when isFromCreate is true.
        /// </summary>
        internal WGImagePluginCapability(IntPtr ptr, bool isFromCreate = false) 
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Ownership is set only after the native call reports success, so a failed create never
        /// marks a handle for destruction. The handle is also returned to the caller.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exc = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CImagePluginCapability_Create(ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IntPtr Create(ImageFormat ffFileFormat, bool bCanSaveFormat, bool bCanLoadFormat, CImageSaveOptions argImageSaveOptions)
        {
            idrs_exception exc = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Converts the bools to 1 or 0 and a null save-options object to IntPtr.Zero. For
            // example, (format, true, false, null) sends 1, 0 and IntPtr.Zero.
            m_classPointer = CImagePluginCapability_Create2(ffFileFormat, bCanSaveFormat ? 1 : 0, bCanLoadFormat ? 1 : 0, argImageSaveOptions == null ? IntPtr.Zero : argImageSaveOptions.GetPointer(), ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal ImageFormat GetFileFormat()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePluginCapability_GetFileFormat(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        internal void SetFileFormat(ImageFormat ffFileFormat)
        {
            idrs_exception exc = new idrs_exception();      
            CImagePluginCapability_SetFileFormat(m_classPointer, ffFileFormat, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal bool GetCanSave()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePluginCapability_GetCanSave(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Any nonzero value from the export reads as true.
            return nativeResult != 0 ? true : false;
        }

        internal void SetCanSave(bool bValue)
        {
            idrs_exception exc = new idrs_exception();      
            // Sends true as 1 and false as 0.
            CImagePluginCapability_SetCanSave(m_classPointer, bValue ? 1 : 0, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal bool GetCanLoad()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePluginCapability_GetCanLoad(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Any nonzero value from the export reads as true.
            return nativeResult != 0 ? true : false;
        }

        internal void SetCanLoad(bool bValue)
        {
            idrs_exception exc = new idrs_exception();      
            // Sends true as 1 and false as 0.
            CImagePluginCapability_SetCanLoad(m_classPointer, bValue ? 1 : 0, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal CImageSaveOptions GetImageSaveOptions()
        {
            idrs_exception exc = new idrs_exception();
            var ptr = CImagePluginCapability_GetImageSaveOptions(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // The save-options wrapper is built with the ownership flag before the null check. If
            // IsNullObject returns 1, it is disposed and null is returned, so a capability without
            // options yields null.
            CImageSaveOptions result = new CImageSaveOptions(ptr, true); 
            if(IsNullObject(ptr) == 1)
            {
                result.Dispose();
                return null;
            }
            return result;
        }

        internal void SetImageSaveOptions(CImageSaveOptions argImageSaveOptions)
        {
            idrs_exception exc = new idrs_exception();      
            // Only the options' pointer is passed, or IntPtr.Zero for null. This wrapper keeps no
            // reference to the managed options object.
            CImagePluginCapability_SetImageSaveOptions(m_classPointer, argImageSaveOptions == null ? IntPtr.Zero : argImageSaveOptions.GetPointer(), ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        /// <summary>
        /// Runs only the resolver setup, so one of the Create overloads or SetPointer has to supply
        /// the handle before other members are used.
        /// </summary>
        internal WGImagePluginCapability() 
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Frees the native capability only when this wrapper owns a nonzero handle.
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
            CImagePluginCapability_Destroy(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Zeroing after success makes a repeated Destroy or Dispose a no-op. A native error
            // leaves the handle in place.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Calls Destroy, then GC.SuppressFinalize, so an exception from Destroy leaves Dispose
        /// before finalization is suppressed.
        /// </summary>
        public void Dispose() 
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
 
        /// <summary>
        /// Returns the raw handle, as CImagePluginCapabilities.Add does when collecting pointers.
        /// Ownership stays with this wrapper.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Switches to another handle without ownership. A previously owned native object is not
        /// destroyed by this call.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
     }
}
