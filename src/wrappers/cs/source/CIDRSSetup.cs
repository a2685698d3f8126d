/*
 * Exposes process-wide setup as static members that forward each call to WGIDRSSetup, plus one
 * call forwarded to WrapperGlue for native library resolution. It keeps no instance state. The
 * only data held here is a static dictionary of native library search paths, keyed by platform and
 * architecture. The try/finally blocks call GC.KeepAlive on the arguments after the forwarded call
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#nullable enable
namespace IDRSNET
{
	public class CIDRSSetup 
	{
		public static void SetupModule(CIDRSLicense argIdrsLicense)
		{
			try
			{
				// GC.KeepAlive in the finally keeps the license object reachable until this call
				// has returned, so it cannot be collected while the forwarded call is still
				// running.
				WGIDRSSetup.SetupModule(argIdrsLicense);
			}
			finally
			{
				GC.KeepAlive(argIdrsLicense);
			}
		}
		
		public static bool Unload()
		{
			return WGIDRSSetup.Unload();
		}

		public static bool IsModuleReady(Module mModuleId)
		{
			try
			{
				return WGIDRSSetup.IsModuleReady(mModuleId);
			}
			finally
			{
				GC.KeepAlive(mModuleId);
			}
		}

		public static bool IsExtensionReady(Extension eExtensionId)
		{
			try
			{
				return WGIDRSSetup.IsExtensionReady(eExtensionId);
			}
			finally
			{
				GC.KeepAlive(eExtensionId);
			}
		}

		public static void SetLoggerCallback(ILogger? pCallback, SeverityLevel evLevel)
		{
			try
			{
				WGIDRSSetup.SetLoggerCallback(pCallback, evLevel);
			}
			finally
			{
				GC.KeepAlive(pCallback);
				GC.KeepAlive(evLevel);
			}
		}

		public static void SetupExtraSettings(string? strExtraSettings)
		{
			try
			{
				WGIDRSSetup.SetupExtraSettings(strExtraSettings);
			}
			finally
			{
				GC.KeepAlive(strExtraSettings);
			}
		}

		public static uint DocumentStorageWorkerThreads
		{
			get
			{
				return WGIDRSSetup.GetDocumentStorageWorkerThreads();
			}
			set
			{
				WGIDRSSetup.SetDocumentStorageWorkerThreads(value);
			}
		}

		public static string IdrsRevision
		{
			get
			{
				return WGIDRSSetup.GetIdrsRevision();
			}
		}

		public static string TemporaryFolder
		{
			get
			{
				return WGIDRSSetup.GetTemporaryFolder();
			}
			set
			{
				WGIDRSSetup.SetTemporaryFolder(value);
			}
		}

		public static string ResourcesPath
		{
			get
			{
				return WGIDRSSetup.GetResourcesPath();
			}
			set
			{
				WGIDRSSetup.SetResourcesPath(value);
			}
		}

		public static string InternalLibraryPath
		{
			get
			{
				return WGIDRSSetup.GetInternalLibraryPath();
			}
			set
			{
				WGIDRSSetup.SetInternalLibraryPath(value);
			}
		}

		public static string IdrsDescription
		{
			get
			{
				return WGIDRSSetup.GetIdrsDescription();
			}
		}
		
		public static void SetDllImportResolverCallback(DllImportResolver dllImportResolver)
		{
			WrapperGlue.SetDllImportResolverCallback(dllImportResolver);
		}

		/// <summary>
		/// Starts as an empty dictionary shared by the whole process, and entries added through the
		/// getter change this same instance.
		/// </summary>
		private static Dictionary<Tuple<OSPlatform, Architecture>, List<string>> m_dictNativeDllSearchPaths = new Dictionary<Tuple<OSPlatform, Architecture>, List<string>>();
		public static Dictionary<Tuple<OSPlatform, Architecture>, List<string>> NativeDllSearchPaths
		{
			get
			{
				return m_dictNativeDllSearchPaths;
			}
			// Replaces the whole dictionary rather than merging, so entries added earlier through
			// the getter are dropped.
			set
			{
				m_dictNativeDllSearchPaths = value;
			}
		}
	}
}
#nullable disable
