using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace IDRSNET
{
    /// <summary>
    /// <para/>This class constitutes the glue between the C and .NET implementations for the SDK,
    /// <para/>and allows methods to invoke the corresponding native functions in the C layer of the SDK.
    /// </summary>
    /// <example>
    /// <code language="cs">
    /// using System.Runtime.InteropServices;
    /// using IDRSNET;
    /// 
    /// //A basic custom DllImport resolver that uses the default loading mechanism
    /// //provided by the .NET Core runtime
    /// public class CustomImportResolver
    /// {
    ///     public static IntPtr DllImportResolver(string strLibraryName, Assembly argAssembly, DllImportSearchPath? searchPath)
    ///     {
    ///         try
    ///         {
    ///             return NativeLibrary.Load(strLibraryName, argAssembly, searchPath); 
    ///         }
    ///         catch (Exception ex)
    ///         {
    ///             //Handle exception
    ///         }
    ///     
    ///         return IntPtr.Zero;
    ///     }
    /// }
    /// 
    /// CIDRS.SetDllImportResolverCallback(CustomImportResolver.DllImportResolver);
    /// 
    /// if (CIDRS.LoadIDRS())
    /// {
    ///     //Do something
    ///     
    ///     //To unload the DLL, a custom DllImport resolver is required,
    ///     //or the DLL and its dependencies must be placed in the same folder as the application's executable file
    ///     CIDRS.UnloadIDRS();
    /// }
    /// </code>
    /// </example>
    internal partial class WrapperGlue
    {
        #region Constants

        /// <exclude />
        /// <hide />
        internal const uint WG_BUF_MAX_SIZE = 1024;

        #endregion

        /// <exclude />
        /// <hide />
        protected static Architecture                   m_architecture;        // The Architecture of the current process.
        /// <exclude />
        /// <hide />
        protected static OSPlatform                     m_osPlatform;          // The OS platform of the current process.
        /// <exclude />
        /// <hide />
        protected static bool                           m_isImportResolverLoaded;
        /// <exclude />
        /// <hide />
        protected static DllImportResolver              m_dllImportResolver;
        /// <exclude />
        /// <hide />
        protected IntPtr                                m_classPointer = IntPtr.Zero;   // The pointer to the native object
        /// <exclude />
        /// <hide />
        protected bool                                  m_isClassPointerFromCreate = true; // To check whether the pointer was initialized using Create
        /// <exclude />
        /// <hide />
        protected const string                          dll_name = "idrs";

        #region GettersSetters
        /// <exclude />
        /// <hide />
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <exclude />
        /// <hide />
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
        #endregion

        #region ImportResolver

        /// <exclude />
        /// <hide />
        private static IntPtr m_gNativeLibraryHandle = IntPtr.Zero;

        /// <exclude />
        /// <hide />
        private static object m_gSyncObject = new object();

        /// <exclude />
        /// <hide />
        internal static void SetDllImportResolver()
        {
            lock (m_gSyncObject) // two threads may come here at once: the resolver can be set only once
            if (!m_isImportResolverLoaded)
            {
                if (m_dllImportResolver != null)
                {
                    NativeLibrary.SetDllImportResolver(typeof(WrapperGlue).Assembly, m_dllImportResolver);
                }
                else
                {
                    NativeLibrary.SetDllImportResolver(typeof(WrapperGlue).Assembly, DefaultImportResolver);
                }
                m_isImportResolverLoaded = true;
            }
        }

        /// <exclude />
        /// <hide />
        private static Dictionary<OSPlatform, string> dictLibraryNameByPlatform = new Dictionary<OSPlatform, string>
        {
            {OSPlatform.Windows, "idrsc16.dll"},
            {OSPlatform.OSX, "libidrsc16.dylib"},
            {OSPlatform.Linux, "libidrsc16.so"}
        };

        /// <exclude />
        /// <hide />
        [SuppressMessage("Minor Code Smell", "S3962:\"static readonly\" constants should be \"const\"", Justification = "Readonly fields are not const expressions.")]
        [SuppressMessage("Critical Code Smell", "S104:Files should not have too many lines of code", Justification = "Length of file automatically increases with the number of classes in the file.")]
        internal static void SetDllImportResolverCallback(DllImportResolver dllImportResolver)
        {
            m_dllImportResolver = dllImportResolver;
        }

        /// <exclude />
        /// <hide />
        private static OSPlatform GetCurrentOSPlatform()
        {
            List<OSPlatform> platforms = new List<OSPlatform> { OSPlatform.Windows, OSPlatform.Linux, OSPlatform.OSX };
            foreach (OSPlatform osPlatform in platforms)
            {
                if (RuntimeInformation.IsOSPlatform(osPlatform))
                {
                    return osPlatform;
                }
            }
            throw new CIDRSException { SourceFile = "WrapperGlue.cs", ErrorCode = IDRS_ERROR.IDRS_ERROR_FAILURE };
        }
        #endregion

        /// <exclude />
        /// <hide />
        internal static string GetStringFromByteBuffer(byte[] byteBuffer)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return Encoding.Unicode.GetString(byteBuffer).TrimEnd('\0');
            }
            return Encoding.UTF8.GetString(byteBuffer).TrimEnd('\0');
        }

        /// <exclude />
        /// <hide />
        internal static string GetWideStringFromByteBuffer(byte[] byteBuffer)
        {
            return Encoding.Unicode.GetString(byteBuffer).TrimEnd('\0');
        }

        /// <exclude />
        /// <hide />
        internal static string GetAnsiStringFromByteBuffer(byte[] byteBuffer)
        {
            return Encoding.UTF8.GetString(byteBuffer).TrimEnd('\0');
        }

        /// <exclude />
        /// <hide />
        internal static string GetStringFromIntPtr(IntPtr ptr)
        {
            if (IsWideCharacter())
            {
                return Marshal.PtrToStringUni(ptr);
            }
            else
            {
                return Marshal.PtrToStringAnsi(ptr);
            }
        }

        /// <exclude />
        /// <hide />
        internal static string GetStringFromUtf8IntPtr(IntPtr ptr)
        {
            return Marshal.PtrToStringUTF8(ptr);
        }

        /// <exclude />
        /// <hide />
        internal static bool IsWideCharacter()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return true;
            }
            return false;
        }
    }
}
