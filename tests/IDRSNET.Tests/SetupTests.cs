/*
 * Covers setting up the engine, native library lookup, licence refusal and the three ways of
 * receiving log messages: a caller's ILogger, CFileLogger and CConsoleLogger. Every logging test
 * provokes the same messages by calling TryLicence, whose licence is refused. Each test then
 * checks which severities got past the level it set. ListLogger collects the messages under a lock
 * that the tests also take while reading them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// A caller's logger: keeps every message it receives.
    /// </summary>
    internal class ListLogger : ILogger
    {
        public readonly List<(SeverityLevel Level, string Text)> Messages = new List<(SeverityLevel, string)>();

        public void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage)
        {
            // Locking on the list itself pairs with the tests, which lock the same list before
            // reading it.
            lock (Messages)
                Messages.Add((evMessageSeverityLevel, strMessage));
        }
    }

    /// <summary>
    /// Setting up the SDK and logging its messages. The engine-wide logger is touched by these tests only.
    /// </summary>
    public class SetupTests
    {
        private static void TryLicence()
        {
            using CIDRSLicense license = new CIDRSLicense(Module.Ocr, LicenseType.Software, "ANY-KEY");
            // The key is refused, so setup throws and logs 'licence refused' at Error level, which
            // the logging tests look for.
            Assert.Throws<CIDRSException>(() => CIDRSSetup.SetupModule(license));
        }

        [Fact]
        public void SetUpTheSdk()
        {
            // For Linux on the running architecture, a folder that does not exist is tried first
            // and the test output folder second.
            CIDRSSetup.NativeDllSearchPaths[Tuple.Create(OSPlatform.Linux, RuntimeInformation.ProcessArchitecture)] =
                new List<string> { Path.Combine(Path.GetTempPath(), "no-such-folder"), AppContext.BaseDirectory };
            Assert.Contains("stand-in", CIDRSSetup.IdrsDescription);
            Assert.Contains("stand-in", CIDRSSetup.IdrsRevision);
            // The library mapped into the process comes from the output folder, so the missing
            // first path was passed over. Reading /proc/self/maps ties this check to Linux.
            Assert.Contains(File.ReadLines("/proc/self/maps"), l => l.EndsWith(Path.Combine(AppContext.BaseDirectory, "libidrsc16.so")));

            using CIDRSLicense license = new CIDRSLicense(Module.Ocr, LicenseType.Software, "ANY-KEY");
            license.EnableExtension(Extension.Barcode2D, "EXT-KEY");
            Assert.True(license.IsExtensionEnabled(Extension.Barcode2D));
            // Enabling an extension on the licence object does not make setup accept the licence,
            // and afterwards neither the module nor the extension is ready.
            CIDRSException ex = Assert.Throws<CIDRSException>(() => CIDRSSetup.SetupModule(license));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_LICENSE, ex.ErrorCode);
            Assert.False(CIDRSSetup.IsModuleReady(Module.Ocr));
            Assert.False(CIDRSSetup.IsExtensionReady(Extension.Barcode2D));

            string temp = Path.GetTempPath();
            CIDRSSetup.TemporaryFolder = temp;
            CIDRSSetup.ResourcesPath = Path.Combine(temp, "resources");
            CIDRSSetup.InternalLibraryPath = AppContext.BaseDirectory;
            CIDRSSetup.DocumentStorageWorkerThreads = 3;
            CIDRSSetup.SetupExtraSettings("key=value");
            // Each global setting reads back exactly as it was set.
            Assert.Equal(temp, CIDRSSetup.TemporaryFolder);
            Assert.Equal(Path.Combine(temp, "resources"), CIDRSSetup.ResourcesPath);
            Assert.Equal(AppContext.BaseDirectory, CIDRSSetup.InternalLibraryPath);
            Assert.Equal(3u, CIDRSSetup.DocumentStorageWorkerThreads);

            // An engine can still be created and disposed after the refused setup.
            CIDRS idrs = new CIDRS();
            idrs.Dispose();
        }

        [Fact]
        public void LogToACallersLogger()
        {
            ListLogger logger = new ListLogger();
            // The logger is set engine-wide at Info, so Info and every higher level are delivered.
            CIDRSSetup.SetLoggerCallback(logger, SeverityLevel.Info);
            try
            {
                TryLicence();
            }
            finally
            {
                // Unload sits in the finally block, so it runs even when the assertion inside
                // TryLicence fails.
                CIDRSSetup.Unload();
            }
            lock (logger.Messages)
            {
                Assert.Contains(logger.Messages, m => m.Level == SeverityLevel.Info && m.Text.Contains("checking the licence"));
                Assert.Contains(logger.Messages, m => m.Level == SeverityLevel.Error && m.Text.Contains("licence refused"));
                // Error messages name the native call that failed.
                Assert.Contains(logger.Messages, m => m.Level == SeverityLevel.Error && m.Text.Contains("CIDRSSetup_SetupModule"));
                Assert.DoesNotContain(logger.Messages, m => m.Level < SeverityLevel.Info);
            }
        }

        [Fact]
        public void MessagesUnderTheLevelAreNotSent()
        {
            ListLogger logger = new ListLogger();
            using CIDRS idrs = new CIDRS();
            // The logger is set on this instance only, at Error level.
            idrs.SetLoggerCallback(logger, SeverityLevel.Error);
            TryLicence();
            using (new CIDRS()) { } // logs at Info

            lock (logger.Messages)
            {
                Assert.Contains(logger.Messages, m => m.Text.Contains("licence refused"));
                // The Info message from creating the second engine is filtered out.
                Assert.All(logger.Messages, m => Assert.True(m.Level >= SeverityLevel.Error));
            }
        }

        [Fact]
        public void LogToAFileLogger()
        {
            string path = Path.Combine(Path.GetTempPath(), $"idrs-{Guid.NewGuid():N}.log");
            try
            {
                using (CIDRS idrs = new CIDRS())
                using (CFileLogger logger = new CFileLogger(path))
                {
                    // At Warning level, errors are kept and Info and Debug lines are dropped.
                    idrs.SetLoggerCallback(logger, SeverityLevel.Warning);
                    TryLicence();
                }
                // The file is read only after both using blocks have ended, so the logger and the
                // engine are already disposed.
                string[] lines = File.ReadAllLines(path);
                Assert.Contains(lines, l => l.StartsWith("[ERROR]") && l.Contains("licence refused"));
                Assert.DoesNotContain(lines, l => l.StartsWith("[INFO]") || l.StartsWith("[DEBUG]"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// These are POSIX descriptor calls from libc, used to send standard output to a file and
        /// then restore it.
        /// </summary>
        [DllImport("libc", SetLastError = true)] private static extern int dup(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int dup2(int fd, int fd2);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags, int mode);
        [DllImport("libc")] private static extern int close(int fd);

        [Fact]
        public void LogToAConsoleLogger()
        {
            // The console logger writes to the process's standard output: send it to a file for the test.
            string path = Path.Combine(Path.GetTempPath(), $"idrs-{Guid.NewGuid():N}.out");
            // dup keeps a copy of standard output so that it can be restored afterwards.
            int saved = dup(1), fd = open(path, 0x241 /* O_WRONLY|O_CREAT|O_TRUNC */, 0x1A4 /* 0644 */);
            try
            {
                // From here on, descriptor 1 points at the file, so the console logger's writes
                // land there.
                dup2(fd, 1);
                using CIDRS idrs = new CIDRS();
                using CConsoleLogger logger = new CConsoleLogger();
                idrs.SetLoggerCallback(logger, SeverityLevel.Error);
                TryLicence();
            }
            finally
            {
                // Standard output is restored first, and then both extra descriptors are closed.
                dup2(saved, 1);
                close(fd);
                close(saved);
            }
            // The file is read only after descriptor 1 has been restored and the extra descriptors
            // are closed.
            string output = File.ReadAllText(path);
            File.Delete(path);
            // Console lines have the form [LEVEL] function: message.
            Assert.Contains("[ERROR] CIDRSSetup_SetupModule: licence refused", output);
            Assert.DoesNotContain("[INFO]", output);
        }
    }
}
