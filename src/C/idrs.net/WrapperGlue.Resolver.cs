using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal partial class WrapperGlue
    {
        #region ImportResolver

        /// <summary>
        /// The default DllImport resolver: maps the "idrs" library name to the platform's file name,
        /// searched first in each folder of <see cref="CIDRSSetup.NativeDllSearchPaths"/> for the current
        /// OS and architecture, then with the runtime's normal search from the assembly's folder.
        /// The library is loaded once; other library names are left to the runtime.
        /// </summary>
        /// <exclude />
        /// <hide />
        internal static IntPtr DefaultImportResolver(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
        {
            if (libraryName != dll_name && libraryName != CIDRSDllImportResolver.IDRS_DLL)
            {
                return IntPtr.Zero;
            }

            lock (m_gSyncObject)
            {
                if (m_gNativeLibraryHandle != IntPtr.Zero)
                {
                    return m_gNativeLibraryHandle;
                }

                m_osPlatform = GetCurrentOSPlatform();
                m_architecture = RuntimeInformation.ProcessArchitecture;

                string strFileName = dictLibraryNameByPlatform[m_osPlatform];
                IntPtr handle = IntPtr.Zero;

                Dictionary<Tuple<OSPlatform, Architecture>, List<string>> dictSearchPaths = CIDRSSetup.NativeDllSearchPaths;
                List<string> lstFolders;
                if (dictSearchPaths != null
                    && dictSearchPaths.TryGetValue(Tuple.Create(m_osPlatform, m_architecture), out lstFolders)
                    && lstFolders != null)
                {
                    foreach (string strFolder in lstFolders)
                    {
                        if (string.IsNullOrEmpty(strFolder))
                        {
                            continue;
                        }
                        if (NativeLibrary.TryLoad(Path.Combine(strFolder, strFileName), out handle))
                        {
                            break;
                        }
                        handle = IntPtr.Zero;
                    }
                }

                if (handle == IntPtr.Zero && !NativeLibrary.TryLoad(strFileName, assembly, searchPath, out handle))
                {
                    handle = IntPtr.Zero;
                }

                m_gNativeLibraryHandle = handle;
                return handle;
            }
        }

        #endregion
    }
}
