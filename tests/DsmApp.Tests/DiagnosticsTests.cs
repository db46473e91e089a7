/*
 * Each test points the application-data folder at a temporary root, and one also changes the
 * current directory, then calls a private check of the diagnostics view model by reflection and
 * reads the DiagnosticsResult it returns. Dispose puts back the directory and the variable before
 * deleting the root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TechnicianDashboardDiagnosticTool.Common;
using TechnicianDashboardDiagnosticTool.ViewModel;
using VALTEMEX.Core;
using Xunit;

namespace DsmApp.Tests
{
    /// <summary>
    /// The diagnostic tool's checks (019), run one by one as StartDiagnostics runs them, on folders the test lays out.
    /// </summary>
    [Collection("environment")]
    public class DiagnosticsTests : IDisposable
    {
        /// <summary>
        /// A fresh root per test instance, removed in Dispose.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dsmapp-diag-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can restore it, including a null value when it was unset.
        /// </summary>
        private readonly string _savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _savedDirectory = Directory.GetCurrentDirectory();

        public DiagnosticsTests()
        {
            Directory.CreateDirectory(_root);
            // Mono takes the roaming application data folder from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _root);
        }

        public void Dispose()
        {
            // Leaving the root first means the process no longer has the folder open as its
            // current directory when it is deleted.
            Directory.SetCurrentDirectory(_savedDirectory);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _savedConfigHome);
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Looks up a non-public instance method by name and calls it with no arguments; a
        /// misspelled name leaves method null and Invoke throws.
        /// </summary>
        private static DiagnosticsResult Run(DiagnosticsViewModel viewModel, string check)
        {
            var method = typeof(DiagnosticsViewModel).GetMethod(check, BindingFlags.NonPublic | BindingFlags.Instance);
            return (DiagnosticsResult)method.Invoke(viewModel, null);
        }

        [Fact]
        public void LogScanReportsErrorLinesAndMissingLogsAndCollectsTheLogsToAttach()
        {
            // The logs folder that DSM writes (App.CopyUserFilesToUserData): %AppData%\Synerex Alnolor\Logs.
            var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Synerex Alnolor\Logs");
            // The three files below cover a log with an error line, a log without one and a stale
            // log.
            Directory.CreateDirectory(logs);
            File.WriteAllLines(Path.Combine(logs, "error.log"), new[] { "start", "ERROR - sync failed", "at DSMSync", "ok" });
            File.WriteAllLines(Path.Combine(logs, "mcp-error.log.1"), new[] { "nothing wrong" });
            var old = Path.Combine(logs, "printout_generation.log");
            File.WriteAllLines(old, new[] { "ERROR - too old to count" });
            // Five days old: the expected result reports this log as missing rather than counting
            // its ERROR line.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-5));

            var viewModel = new DiagnosticsViewModel();
            var result = Run(viewModel, "RetrieveLogDiagnostics");

            Assert.False(result.Pass);
            // Worked count: one ERROR line in error.log plus one missing log gives 2.
            Assert.Equal("2 Errors found in log files", result.Message);
            // The line after an error line is appended in parentheses.
            Assert.Equal(new[] { "error.log: ERROR - sync failed (at DSMSync)", "printout_generation: Missing log file" }, result.Details.ToArray());
            // Sorting makes the check independent of the order the files are listed in; the stale
            // log is not attached.
            Assert.Equal(new[] { "error.log", "mcp-error.log.1" }, viewModel.LogFilenames.Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void ConfigFileCheckReadsTheEncryptedDsmConfigOfTheInstallFolder()
        {
            // The check looks for config/DSMConfig.xml relative to the current directory.
            Directory.SetCurrentDirectory(_root);
            var viewModel = new DiagnosticsViewModel();

            Assert.Equal("DSMConfig.xml not found", Run(viewModel, "RetrieveInstallationDirectoryDiagnostics").Message);

            Directory.CreateDirectory(Path.Combine(_root, "config"));
            File.WriteAllText(Path.Combine(_root, "config", "DSMConfig.xml"),
                Encryption.Encrypt("<Config><DSM2SERVICEURL>http://127.0.0.1:8080/DSMService2</DSM2SERVICEURL></Config>"));
            // The same view model reads the file again on each call, so the three results follow
            // the file's changes.
            var found = Run(viewModel, "RetrieveInstallationDirectoryDiagnostics");
            Assert.True(found.Pass);
            Assert.Equal("DSMConfig found with DSM Service: http://127.0.0.1:8080/DSMService2", found.Message);

            // Valid XML that still decrypts but has no DSM2SERVICEURL element is reported as
            // invalid.
            File.WriteAllText(Path.Combine(_root, "config", "DSMConfig.xml"), Encryption.Encrypt("<Settings />"));
            var corrupt = Run(viewModel, "RetrieveInstallationDirectoryDiagnostics");
            Assert.False(corrupt.Pass);
            Assert.Equal("Invalid or corrupt DSMConfig.xml file", corrupt.Message);
        }
    }
}
