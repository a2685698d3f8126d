/*
 * Wraps the native "idrs" library's engine object and license object in internal .NET classes that
 * call its C-convention exports through P/Invoke. Each wrapper holds a native pointer and a flag
 * saying whether the wrapper created that pointer itself. Only pointers it created are released by
 * Destroy or Dispose; pointers passed to a constructor or to SetPointer are treated as borrowed.
 * Every native call fills an idrs_exception passed by reference, and a nonzero ErrorCode
 * afterwards is rethrown as a CIDRSException. Strings cross the boundary through WGidrs_string
 * wrappers scoped by using blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    #region Interface Glues
    /// <summary>
    /// Glue for the native engine object, which adds a logger callback registration on top of the
    /// shared create, destroy and pointer handling.
    /// </summary>
    internal class WGIDRS : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Holds the helper whose pointer was last handed to the native logger registration, so it
        /// stays referenced until it is replaced or Destroy runs.
        /// </summary>
        private WGLoggerHelper m_objCallbackHelper;
        [DllImport("idrs", EntryPoint = "CIDRS_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRS_Create(ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRS_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRS_Destroy(IntPtr argCIDRS, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", EntryPoint = "CIDRS_SetLoggerCallback", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRS_SetLoggerCallback(IntPtr argCIDRS, IntPtr plCallback, SeverityLevel evLevel, ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native pointer; isFromCreate defaults to false, so Destroy leaves the
        /// pointer alone unless the caller passes true. The resolver is set up before any native
        /// call can occur.
        /// </summary>
        internal WGIDRS(IntPtr ptr, Boolean isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// The flag is cleared before the native call, so if creation reports an error the stored
        /// pointer is never passed to CIDRS_Destroy later. It is set to true only after a
        /// successful call.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CIDRS_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        /// <summary>
        /// Any previous helper is torn down before the new one is built, so at most one helper is
        /// held per wrapper. The native side receives the new helper's pointer together with the
        /// minimum severity. If the native call fails, the new helper is still stored and is
        /// cleaned up by the next call or by Destroy.
        /// </summary>
        internal void SetLoggerCallback(ILogger plCallback, SeverityLevel evLevel)
        {
            if (m_objCallbackHelper != null)
            {
                m_objCallbackHelper.Destroy();
                m_objCallbackHelper = null;
            }
            m_objCallbackHelper = new WGLoggerHelper(plCallback);
            idrs_exception exception = new idrs_exception();
            CIDRS_SetLoggerCallback(m_classPointer, m_objCallbackHelper.GetPointer(), evLevel, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }

        /// <summary>
        /// Leaves the pointer unset; Create or SetPointer must be called before other members can
        /// reach a native object.
        /// </summary>
        internal WGIDRS()
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// The logger helper is disposed first and unconditionally, even when the engine pointer is
        /// borrowed. The native object is released only when this wrapper created it and the
        /// pointer is nonzero. The pointer is zeroed only after a successful destroy, so a second
        /// call then returns early. If the native destroy reports an error, the pointer stays set.
        /// </summary>
        internal void Destroy()
        {
            if (m_objCallbackHelper != null)
            {
                m_objCallbackHelper.Dispose();
                m_objCallbackHelper = null;
            }

            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception exception = new idrs_exception();
            CIDRS_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_classPointer = IntPtr.Zero;
        }

        #region Standard overridden Methods and IDisposable Support
        /// <summary>
        /// Runs the same cleanup as Destroy, then suppresses finalization for this instance.
        /// </summary>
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
        /// Adopts ptr as borrowed: the created flag is cleared, so Destroy will not release ptr.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }

        #endregion
    }
    #endregion
    #region Exception Wrapper Glue
    /// <summary>
    /// Static helper for clearing a buffer held by a native exception object. It holds no pointer
    /// of its own.
    /// </summary>
    internal class WGIDRSException : WrapperGlue
    {
        [DllImport("idrs", EntryPoint = "CIDRSException_ClearBuffer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSException_ClearBuffer(IntPtr ptr);

        /// <summary>
        /// Sets up the DLL import resolver first, because this static path may run before any
        /// wrapper constructor has done so.
        /// </summary>
        internal static void ClearBuffer(IntPtr ptr)
        {
            WrapperGlue.SetDllImportResolver();
            CIDRSException_ClearBuffer(ptr);
        }
    }
    #endregion

    #region License Interface Glues
    /// <summary>
    /// Glue for the native license object: creation with or without module, type and key, the
    /// license type and software key, and enabling, disabling and listing extensions. Every
    /// instance method acts on m_classPointer, so one of the Create overloads, SetPointer or the
    /// pointer constructor must run first.
    /// </summary>
    internal class WGIDRSLicense : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "CIDRSLicense_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSLicense_Create(ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSLicense_Create2(Module evModule, LicenseType evLicenseType, IntPtr strSoftwareKey, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSLicense_Destroy(IntPtr argCIDRSLicense, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_SetLicenseType", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSLicense_SetLicenseType(IntPtr argCIDRSLicense, LicenseType evLicenseType, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetModule", CallingConvention = CallingConvention.Cdecl)]
        private static extern Module CIDRSLicense_GetModule(IntPtr argCIDRSLicense, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetLicenseType", CallingConvention = CallingConvention.Cdecl)]
        private static extern LicenseType CIDRSLicense_GetLicenseType(IntPtr argCIDRSLicense, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetSoftwareKey", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSLicense_GetSoftwareKey(IntPtr argCIDRSLicense, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_IsExtensionEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CIDRSLicense_IsExtensionEnabled(IntPtr argCIDRSLicense, Extension eExtension, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetExtensionSoftwareKey", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSLicense_GetExtensionSoftwareKey(IntPtr argCIDRSLicense, Extension eExtension, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_EnableExtension", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSLicense_EnableExtension(IntPtr argCIDRSLicense, Extension eExtension, IntPtr strExtensionSoftwareKey, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_DisableExtension", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSLicense_DisableExtension(IntPtr argCIDRSLicense, Extension eExtension, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetExtensionCount", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CIDRSLicense_GetExtensionCount(IntPtr argCIDRSLicense, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_GetExtensionAt", CallingConvention = CallingConvention.Cdecl)]
        private static extern Extension CIDRSLicense_GetExtensionAt(IntPtr argCIDRSLicense, UInt32 uiIndex, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CIDRSLicense_IsNull", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CIDRSLicense_IsNull(IntPtr argCIDRSLicense, ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native license pointer; with the default isFromCreate of false,
        /// Destroy will not release it.
        /// </summary>
        internal WGIDRSLicense(IntPtr ptr, Boolean isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Same flag ordering as the engine Create: the pointer counts as owned only after the
        /// native call reports no error.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CIDRSLicense_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        /// <summary>
        /// The managed key is wrapped in a native string that lives only for the duration of the
        /// create call. The using block disposes it even when the error check throws. The flag is
        /// set to true only after the block completes without an error.
        /// </summary>
        internal IntPtr Create(Module evModule, LicenseType evLicenseType, String strSoftwareKey)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            using (WGidrs_string wstrSoftwareKey = new WGidrs_string(strSoftwareKey))
            {
                m_classPointer = CIDRSLicense_Create2(evModule, evLicenseType, wstrSoftwareKey.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        /// <summary>
        /// Changes the license type on the native object in place; errors surface as
        /// CIDRSException.
        /// </summary>
        internal void SetLicenseType(LicenseType evLicenseType)
        {
            idrs_exception exception = new idrs_exception();
            CIDRSLicense_SetLicenseType(m_classPointer, evLicenseType, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        internal Module GetModule()
        {
            idrs_exception exception = new idrs_exception();
            Module result = CIDRSLicense_GetModule(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }
        internal LicenseType GetLicenseType()
        {
            idrs_exception exception = new idrs_exception();
            LicenseType result = CIDRSLicense_GetLicenseType(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }
        /// <summary>
        /// The error is checked before the returned pointer is wrapped, so a failed call never
        /// reaches WGidrs_string. The text is copied out through GetBuffer, and the wrapper is
        /// disposed as the method returns.
        /// </summary>
        internal String GetSoftwareKey()
        {
            idrs_exception exception = new idrs_exception();
            IntPtr pTemp = CIDRSLicense_GetSoftwareKey(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            using (WGidrs_string wsTemp = new WGidrs_string(pTemp, true))
            {
                return wsTemp.GetBuffer();
            }
        }
        /// <summary>
        /// The native int is mapped to a bool: 0 gives false, and any other value, for example 1 or
        /// -1, gives true.
        /// </summary>
        internal Boolean IsExtensionEnabled(Extension eExtension)
        {
            idrs_exception exception = new idrs_exception();
            Int32 iResult = CIDRSLicense_IsExtensionEnabled(m_classPointer, eExtension, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Follows the same pattern as GetSoftwareKey, but reads the key stored for one extension.
        /// </summary>
        internal String GetExtensionSoftwareKey(Extension eExtension)
        {
            idrs_exception exception = new idrs_exception();
            IntPtr pTemp = CIDRSLicense_GetExtensionSoftwareKey(m_classPointer, eExtension, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            using (WGidrs_string wsTemp = new WGidrs_string(pTemp, true))
            {
                return wsTemp.GetBuffer();
            }
        }
        /// <summary>
        /// The key wrapper is scoped to the native call and is disposed even if the error check
        /// throws.
        /// </summary>
        internal void EnableExtension(Extension eExtension, String strExtensionSoftwareKey)
        {
            idrs_exception exception = new idrs_exception();
            using (WGidrs_string wstrExtensionSoftwareKey = new WGidrs_string(strExtensionSoftwareKey))
            {
                CIDRSLicense_EnableExtension(m_classPointer, eExtension, wstrExtensionSoftwareKey.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }
        }
        internal void DisableExtension(Extension eExtension)
        {
            idrs_exception exception = new idrs_exception();
            CIDRSLicense_DisableExtension(m_classPointer, eExtension, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        /// <summary>
        /// Together with GetExtensionAt, this lets callers walk the extensions by index.
        /// </summary>
        internal UInt32 GetExtensionCount()
        {
            idrs_exception exception = new idrs_exception();
            UInt32 result = CIDRSLicense_GetExtensionCount(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }
        /// <summary>
        /// The index goes to the native call unchecked; no range test is made on the managed side.
        /// </summary>
        internal Extension GetExtensionAt(UInt32 uiIndex)
        {
            idrs_exception exception = new idrs_exception();
            Extension result = CIDRSLicense_GetExtensionAt(m_classPointer, uiIndex, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return result;
        }
        /// <summary>
        /// Asks the native library whether the license object is null, using the same 0-is-false
        /// mapping as IsExtensionEnabled.
        /// </summary>
        internal Boolean IsNull()
        {
            idrs_exception exception = new idrs_exception();
            Int32 iResult = CIDRSLicense_IsNull(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Leaves the pointer unset until Create or SetPointer is called.
        /// </summary>
        internal WGIDRSLicense()
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Releases the native license only when this wrapper created it and the pointer is
        /// nonzero. The pointer is zeroed after a successful destroy, so repeated calls do nothing.
        /// A failed destroy throws and leaves the pointer in place.
        /// </summary>
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception exception = new idrs_exception();
            CIDRSLicense_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_classPointer = IntPtr.Zero;
        }

        #region Standard overridden Methods and IDisposable Support
        /// <summary>
        /// Delegates to Destroy, then suppresses finalization.
        /// </summary>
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
        /// Adopts ptr as borrowed, so Destroy will not release it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }

        #endregion
    }
    #endregion
}
