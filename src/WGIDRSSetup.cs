/*
 * Exposes process-wide setup of the native "idrs" library as static methods: loading modules with
 * a license, unloading, readiness checks, folder and path settings, the worker thread count, extra
 * settings and a logger callback. Each method first calls SetDllImportResolver, then makes one
 * native call and turns a nonzero idrs_exception ErrorCode into a CIDRSException. String arguments
 * cross as WGidrs_string handles that live only for the call. String results are read from a
 * returned native string, which its wrapper then destroys. The only shared state is the logger
 * helper, which SetLoggerCallback replaces and Unload releases.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    ///  Class for wrapping the CIDRSSetup class.
    internal class WGIDRSSetup : WrapperGlue
    {
        /// <summary>
        /// Holds the helper whose native pointer was last passed to CIDRSSetup_SetLoggerCallback.
        /// It is kept in a static field so the object stays reachable until the next
        /// SetLoggerCallback or Unload replaces or releases it.
        /// </summary>
        private static WGLoggerHelper m_objCallbackHelper_static;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetupModule (IntPtr argIdrsLicense,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CIDRSSetup_Unload ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CIDRSSetup_IsModuleReady (Module mModuleId,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 CIDRSSetup_IsExtensionReady (Extension eExtensionId,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetTemporaryFolder (IntPtr strTemporaryFolder,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSSetup_GetTemporaryFolder ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetLoggerCallback (IntPtr pCallback, SeverityLevel evLevel,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSSetup_GetIdrsDescription ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSSetup_GetIdrsRevision ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetInternalLibraryPath (IntPtr strInternalLibraryPath,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSSetup_GetInternalLibraryPath ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetResourcesPath (IntPtr strResourcesPath,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CIDRSSetup_GetResourcesPath ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetDocumentStorageWorkerThreads (UInt32 uiWorkerThreads,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CIDRSSetup_GetDocumentStorageWorkerThreads ( ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CIDRSSetup_SetupExtraSettings (IntPtr strExtraSettings,ref idrs_exception pargException);

        /// <summary>
        /// Only the license's native pointer is passed, and the license object itself is not kept
        /// here.
        /// </summary>
        internal static void SetupModule(CIDRSLicense argIdrsLicense)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            CIDRSSetup_SetupModule(argIdrsLicense.GetPointer(), ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
        }
        /// <summary>
        /// Returns the native result as a bool. The logger helper is released only after the native
        /// unload returns without error; if the unload throws, the helper stays held.
        /// </summary>
        internal static bool Unload()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            Int32 argReturnVal = CIDRSSetup_Unload(ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
            // Disposed only after the native unload has returned without error, and the static is
            // cleared so a later SetLoggerCallback starts fresh.
            if( m_objCallbackHelper_static != null)
            {
                 m_objCallbackHelper_static.Dispose();
                m_objCallbackHelper_static = null;
            }

            // Forces a full collection and waits for pending finalizers. Finalizers such as the
            // one in WGidrs_string, which destroys an owned native string, therefore run before
            // this method returns rather than at some later point.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // A nonzero result means true: 0 gives false, and 1 gives true.
            return (argReturnVal == 0) ? false : true;
        }
        /// <summary>
        /// The Module value is passed to the native side unchanged, and the Int32 answer is mapped
        /// to bool as in Unload.
        /// </summary>
        internal static bool IsModuleReady(Module mModuleId)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            Int32 argReturnVal = CIDRSSetup_IsModuleReady(mModuleId, ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            return (argReturnVal == 0) ? false : true;
        }
        /// <summary>
        /// Same pattern as IsModuleReady, but for an Extension value.
        /// </summary>
        internal static bool IsExtensionReady(Extension eExtensionId)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            Int32 argReturnVal = CIDRSSetup_IsExtensionReady(eExtensionId, ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            return (argReturnVal == 0) ? false : true;
        }
        /// <summary>
        /// A null folder is sent as an empty native string, because the WGidrs_string constructor
        /// creates an empty one for null.
        /// </summary>
        internal static void SetTemporaryFolder(string strTemporaryFolder)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            // The temporary native string is destroyed when this block ends, after both the native
            // call and the error check.
            using (WGidrs_string wrapstrTemporaryFolder = new WGidrs_string(strTemporaryFolder))
            {

                CIDRSSetup_SetTemporaryFolder(wrapstrTemporaryFolder.GetPointer(), ref objException);


                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }
            }
        }
        /// <summary>
        /// This is the pattern shared by every string getter here. The native call returns a string
        /// pointer, which is wrapped as owned because isFromCreate is true.
        /// </summary>
        internal static string GetTemporaryFolder()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = CIDRSSetup_GetTemporaryFolder(ref objException);

            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            // GetBuffer reads the text into a managed string before the using block disposes the
            // wrapper and destroys the native string, so the returned value does not depend on
            // native memory.
            using (WGidrs_string wrapReturnVal = new WGidrs_string(argReturnVal, true))
            {
                return wrapReturnVal.GetBuffer();
            }
        }
        /// <summary>
        /// The previous helper is torn down and the static cleared before a new one is built, so at
        /// most one helper is held at a time.
        /// </summary>
        internal static void SetLoggerCallback(ILogger pCallback, SeverityLevel evLevel)
        {
            SetDllImportResolver();
            if( m_objCallbackHelper_static != null)
            {
                // The old helper is destroyed before the native side receives the new pointer.
                m_objCallbackHelper_static.Destroy();
                m_objCallbackHelper_static = null;
            }
            // The new helper is stored before the native call, so it stays referenced even if the
            // registration below throws.
            m_objCallbackHelper_static = new WGLoggerHelper(pCallback);

            idrs_exception objException = new idrs_exception();

            // Only the helper's native pointer crosses the boundary, not the ILogger itself;
            // evLevel is passed through as given.
            CIDRSSetup_SetLoggerCallback(m_objCallbackHelper_static.GetPointer(), evLevel, ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
        }   
        /// <summary>
        /// Same read-then-release pattern as GetTemporaryFolder.
        /// </summary>
        internal static string GetIdrsDescription()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = CIDRSSetup_GetIdrsDescription(ref objException);

            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            using (WGidrs_string wrapReturnVal = new WGidrs_string(argReturnVal, true))
            {
                return wrapReturnVal.GetBuffer();
            }
        }
        /// <summary>
        /// Same read-then-release pattern as GetTemporaryFolder.
        /// </summary>
        internal static string GetIdrsRevision()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = CIDRSSetup_GetIdrsRevision(ref objException);

            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            using (WGidrs_string wrapReturnVal = new WGidrs_string(argReturnVal, true))
            {
                return wrapReturnVal.GetBuffer();
            }
        }
        /// <summary>
        /// Same string-argument pattern as SetTemporaryFolder, so null becomes an empty native
        /// string.
        /// </summary>
        internal static void SetInternalLibraryPath(string strInternalLibraryPath)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            using (WGidrs_string wrapstrInternalLibraryPath = new WGidrs_string(strInternalLibraryPath))
            {

                CIDRSSetup_SetInternalLibraryPath(wrapstrInternalLibraryPath.GetPointer(), ref objException);


                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }
            }
        }
        /// <summary>
        /// Same read-then-release pattern as GetTemporaryFolder.
        /// </summary>
        internal static string GetInternalLibraryPath()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = CIDRSSetup_GetInternalLibraryPath(ref objException);

            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            using (WGidrs_string wrapReturnVal = new WGidrs_string(argReturnVal, true))
            {
                return wrapReturnVal.GetBuffer();
            }
        }
        /// <summary>
        /// Same string-argument pattern as SetTemporaryFolder.
        /// </summary>
        internal static void SetResourcesPath(string strResourcesPath)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            using (WGidrs_string wrapstrResourcesPath = new WGidrs_string(strResourcesPath))
            {

                CIDRSSetup_SetResourcesPath(wrapstrResourcesPath.GetPointer(), ref objException);


                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }
            }
        }
        /// <summary>
        /// Same read-then-release pattern as GetTemporaryFolder.
        /// </summary>
        internal static string GetResourcesPath()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = CIDRSSetup_GetResourcesPath(ref objException);

            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            using (WGidrs_string wrapReturnVal = new WGidrs_string(argReturnVal, true))
            {
                return wrapReturnVal.GetBuffer();
            }
        }
        /// <summary>
        /// The count is not checked here, so 0 or any large value goes to the native call as is.
        /// </summary>
        internal static void SetDocumentStorageWorkerThreads(UInt32 uiWorkerThreads)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            CIDRSSetup_SetDocumentStorageWorkerThreads(uiWorkerThreads, ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
        }
        internal static UInt32 GetDocumentStorageWorkerThreads()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            // Unlike the string getters, this returns a plain UInt32, so there is no native object
            // to release.
            UInt32 argReturnVal = CIDRSSetup_GetDocumentStorageWorkerThreads(ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            return argReturnVal;
        }
        /// <summary>
        /// The settings text is passed as a single native string, and this wrapper does not parse
        /// or validate it.
        /// </summary>
        internal static void SetupExtraSettings(string strExtraSettings)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            using (WGidrs_string wrapstrExtraSettings = new WGidrs_string(strExtraSettings))
            {

                CIDRSSetup_SetupExtraSettings(wrapstrExtraSettings.GetPointer(), ref objException);


                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }
            }
        }
    }
}
