/*
 * Runs a fixed set of environment checks for a field-service desktop application on background
 * threads, shows their pass/fail results, writes them to a text report, and sends that report with
 * recent log files as a support ticket by email. StartDiagnostics queues each check through
 * RunDiagnostic. Each check returns a DiagnosticsResult, and DiagnosticsResultCallback adds it to
 * Results on the UI thread; when the shared _runningTasks counter reaches zero, it marks the run
 * complete and makes the bound commands re-query. Some checks also fill state used later: the log
 * check fills LogFilenames and the app-data check sets TechnicianId. Creating a ticket needs a
 * finished run, saves the report if no file was chosen yet and gathers attachments; submitting
 * tries SMTP first and falls back to a MAPI popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using ClientUtilities;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using Microsoft.Win32;
using TechnicianDashboardDiagnosticTool.Common;
using Encryption = VALTEMEX.Core.Encryption;

namespace TechnicianDashboardDiagnosticTool.ViewModel
{
    /// <summary>
    /// View model behind the diagnostics window and the ticket panel; its commands are enabled or
    /// disabled purely from the running-task counter, the Results count and the ticket fields.
    /// </summary>
    public class DiagnosticsViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// Number of checks started but not yet reported back. It is changed only through
        /// Interlocked because callbacks decrement it on thread-pool threads; zero together with a
        /// non-empty Results means the run has finished.
        /// </summary>
        private int _runningTasks;
        /// <summary>
        /// Picks the field-test names (DSMFT, DSMFT2) instead of DSM and DSM2; each check reads it
        /// when it runs, not when it is queued.
        /// </summary>
        private bool _fieldTestMode;
        private bool _isSubmittingTicket;
        private bool _isTicketSubmitted;
        private string _filename;
        private string _technicianId;
        private string _statusMessage;
        private IList<DiagnosticsResult> _results;
        private IList<string> _attachments;
        private BusinessService _businessService;
        private string _category;
        private string _incidentTitle;
        private string _incidentDescription;

        /// <summary>
        /// Fixed choices for the ticket panel; the selected entry's Email is used as both sender
        /// and recipient of the ticket message.
        /// </summary>
        readonly IList<BusinessService> _businessServices = new List<BusinessService>()
        {
            new BusinessService() {Name = "Technician Dashboard", Email = "techniciandashboardsupport@support.example"},
            new BusinessService() {Name = "MiraCal", Email = "miracalsupport@support.example"}
        };
        /// <summary>
        /// Fixed category choices; SubmitTicketCommand stays disabled until one is selected.
        /// </summary>
        readonly IList<string> _categories = new List<string>() { "Failure", "Service", "Customer Feedback", };

        public DiagnosticsViewModel()
        {
            // Created once and only cleared and refilled by the log check, so it is not emptied by
            // ResetDiagnostics.
            LogFilenames = new List<string>();
            ResetDiagnostics();
        }

        /// <summary>
        /// Replaces Results and Attachments with new collections instead of clearing them; the
        /// setters raise change notifications so the view rebinds, and the empty Results makes
        /// StartDiagnosticsCommand available again.
        /// </summary>
        private void ResetDiagnostics()
        {
            Results = new ObservableCollection<DiagnosticsResult>();
            Attachments = new ObservableCollection<string>();
            StatusMessage = "Ready to perform diagnostics";
        }


        /// <summary>
        /// Twelve checks are queued in this order, but they run concurrently, so Results fills in
        /// completion order rather than this order.
        /// </summary>
        public void StartDiagnostics()
        {
            StatusMessage = "Running Diagnostics...";

            RunDiagnostic(RetrieveDotNetDiagnostics);
            RunDiagnostic(RetrieveSqlDiagnostics);
            RunDiagnostic(RetrieveCrystalReportsDiagnostics);
            RunDiagnostic(RetrieveMsmqDiagnostics);
            RunDiagnostic(RetrieveMachineDetails);
            RunDiagnostic(RetrieveDSMVersion);
            RunDiagnostic(RetrievePatcherVersion);
            RunDiagnostic(RetrieveInstallationDirectoryDiagnostics);
            RunDiagnostic(RetrieveAppDataDirectoryDiagnostics);
            RunDiagnostic(RetrieveServiceDocumentsDirectoryDiagnostics);
            RunDiagnostic(RetrieveConnectionDiagnostics);
            RunDiagnostic(RetrieveLogDiagnostics);
        }

        private void RunDiagnostic(Func<DiagnosticsResult> func)
        {
            // Incremented before the check starts, so every decrement in the callback has a
            // matching increment.
            Interlocked.Increment(ref _runningTasks);
            // Delegate BeginInvoke runs the check on a thread-pool thread under .NET Framework;
            // the delegate itself is passed as the state so the callback can call EndInvoke on
            // that same delegate.
            func.BeginInvoke(DiagnosticsResultCallback, func);
        }

        private void DiagnosticsResultCallback(IAsyncResult ar)
        {
            // AsyncState holds the Func passed as state in RunDiagnostic.
            var func = ar.AsyncState as Func<DiagnosticsResult>;
            if (func != null)
            {
                // EndInvoke rethrows any exception the check threw. For checks without their own
                // try/catch, such as the .NET, Crystal Reports, MSMQ and log checks, the exception
                // is recorded as a failed result, so the counter is still decremented below.
                DiagnosticsResult diagnosticsResult;
                try
                {
                    diagnosticsResult = func.EndInvoke(ar);
                }
                catch (Exception e)
                {
                    diagnosticsResult = new DiagnosticsResult
                    {
                        Pass = false,
                        Message = string.Format("Error running diagnostic: {0}", e.Message)
                    };
                }
                // Results is bound to the view, so it is changed on the dispatcher thread; Invoke
                // blocks this worker until the item is added.
                Application.Current.Dispatcher.Invoke(() => { Results.Add(diagnosticsResult); });
            }

            // With twelve checks the counter climbs toward 12 and each callback takes one off;
            // only the callback that brings it to 0 runs the completion block below.
            if (Interlocked.Decrement(ref _runningTasks) == 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    StatusMessage = "Diagnostics Complete";
                    // The command properties build a new DelegateCommand on every read, so raising
                    // their change notification makes the view fetch fresh commands whose
                    // CanExecute re-reads the finished state.
                    RaisePropertyChanged(() => StartDiagnosticsCommand);
                    RaisePropertyChanged(() => CreateTicketCommand);
                    RaisePropertyChanged(() => IsDiagnosticsComplete);
                });
            }
        }


        #region StartDiagnostics Command

        public ICommand StartDiagnosticsCommand
        {
            // A new command object is returned on each read; its CanExecute is evaluated against
            // the current counter and Results.
            get { return new DelegateCommand(StartDiagnosticsExecuted, StartDiagnosticsCanExecute); }
        }

        private void StartDiagnosticsExecuted(object parameters)
        {
            StartDiagnostics();
        }

        private bool StartDiagnosticsCanExecute(object parameters)
        {
            // Allows one run per reset: disabled while checks run and once any result exists; in
            // this class only ResetDiagnostics, reached through FieldTestMode, empties Results
            // again.
            return _runningTasks == 0 && Results.Count == 0;
        }

        #endregion

        #region SaveFile Command

        public ICommand SaveFileCommand
        {
            get { return new DelegateCommand(SaveFileExecuted, SaveFileCanExecute); }
        }

        private void SaveFileExecuted(object parameters)
        {
            // The parameter is expected to be the target file path as a string.
            Filename = (string)parameters;
            SaveLogisticsFile();
        }

        private bool SaveFileCanExecute(object parameters)
        {
            return IsDiagnosticsComplete;
        }


        #endregion

        #region CreateTicket Command

        public ICommand CreateTicketCommand
        {
            get { return new DelegateCommand(CreateTicketExecuted, CreateTicketCanExecute); }
        }

        private void CreateTicketExecuted(object parameters)
        {
            // A null Filename means no report was saved yet, so one is written to a fixed name on
            // the desktop; a report saved earlier through SaveFileCommand is attached as it is and
            // not rewritten.
            if (Filename == null)
            {
                Filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "TechnicianDashboardDiagnostics.txt");
                SaveLogisticsFile();
            }

            // These are the non-empty recent log files found by the log check.
            foreach (var filename in LogFilenames)
            {
                Attachments.Add(filename);
            }

            Attachments.Add(Filename);
            // Switches to the ticket-entry state; the actual sending happens in
            // SubmitTicketCommandExecuted.
            IsSubmittingTicket = true;
        }

        private bool CreateTicketCanExecute(object parameters)
        {
            return IsDiagnosticsComplete;
        }

        #endregion

        #region Properties

        public bool FieldTestMode
        {
            get { return _fieldTestMode; }
            // Setting the mode clears earlier results and attachments, so StartDiagnosticsCommand
            // can run the checks again for the chosen mode; no change notification is raised for
            // FieldTestMode itself.
            set { _fieldTestMode = value; ResetDiagnostics(); }
        }

        public bool IsSubmittingTicket
        {
            get { return _isSubmittingTicket; }
            set { _isSubmittingTicket = value; RaisePropertyChanged(() => IsSubmittingTicket); }
        }

        public bool IsTicketSubmitted
        {
            get { return _isTicketSubmitted; }
            set { _isTicketSubmitted = value; RaisePropertyChanged(() => IsTicketSubmitted); }
        }

        public bool IsDiagnosticsComplete
        {
            // False before any run and while checks are still running, e.g. with 5 results in and
            // 7 still running it is false.
            get { return _runningTasks == 0 && Results.Count > 0; }
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; RaisePropertyChanged(() => Filename); }
        }

        /// <summary>
        /// Full paths of the log files to attach to the ticket, filled by RetrieveLogDiagnostics on
        /// a worker thread.
        /// </summary>
        public List<string> LogFilenames { get; set; }

        public string TechnicianId
        {
            get { return _technicianId; }
            set { _technicianId = value; RaisePropertyChanged(() => TechnicianId); }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { _statusMessage = value; RaisePropertyChanged(() => StatusMessage); }
        }

        public IList<DiagnosticsResult> Results
        {
            get { return _results; }
            set { _results = value; RaisePropertyChanged(() => Results); }
        }

        #endregion

        #region Diagnostics Functions

        /// <summary>
        /// GetDotNetVersions returns one string with entries separated by ';'; each entry is
        /// trimmed and the list is also returned as Details.
        /// </summary>
        private static DiagnosticsResult RetrieveDotNetDiagnostics()
        {
            var versionString = ClientMachineInfo.GetDotNetVersions();
            var versionList = versionString?.Split(';').Select(s => s.Trim()).ToList();

            // Matches entries that start with Client or Full, whitespace, then 4.8; e.g. "Full
            // 4.8.03761" passes and "Full 4.7.2" does not.
            const string pattern = @"^(Client|Full)\s+4\.8";
            var version48Installed = versionList.Any(s => Regex.IsMatch(s, pattern));

            return new DiagnosticsResult
            {
                Pass = version48Installed,
                Message = ".NET 4.8 " + (version48Installed ? string.Empty : "Not ") + "Installed",
                Details = versionList
            };
        }

        /// <summary>
        /// Informational only: Pass is always true and each key/value pair becomes a "Key: Value"
        /// detail line.
        /// </summary>
        private static DiagnosticsResult RetrieveMachineDetails()
        {
            var details = Utilities.GetUserMachineDetails();
            return new DiagnosticsResult
            {
                Pass = true,
                Message = "Environment Info",
                Details = details.Select(i => i.Key + ": " + i.Value).ToList()
            };
        }

        private DiagnosticsResult RetrieveSqlDiagnostics()
        {
            // Database checked depends on the mode: DSMFT2 in field-test mode, DSM2 otherwise.
            string dbName = FieldTestMode ? "DSMFT2" : "DSM2";
            try
            {
                // Connects to master on the local ISFSDB instance with Windows authentication; the
                // queries use three-part names to reach the chosen database, so one connection
                // string serves both modes.
                using (var con = new SqlConnection("Integrated Security=SSPI;server=.\\ISFSDB;database=master"))
                {
                    var cmd = new SqlCommand(String.Format("SELECT TOP 1 [VersionNumber] FROM [{0}].[dbo].[Version] ORDER BY VersionNumber DESC", dbName), con);
                    cmd.Connection.Open();
                    // ExecuteScalar returns the first column of the first row, or null when the
                    // Version table has no rows.
                    var version = cmd.ExecuteScalar();

                    cmd = new SqlCommand(String.Format("SELECT [DataType], [SequenceNumber], [TerritoryID], [ServiceProviderID] FROM [{0}].[dbo].[DataUpdateTracking] ORDER BY [DataType]", dbName), con);
                    var dataUpdateTrackingTable = new DataTable();

                    var dutResults = new List<string> { "Data Update Tracking Information:" };
                    using (var dataUpdateTrackingAdapter = new SqlDataAdapter(cmd))
                    {
                        dataUpdateTrackingAdapter.Fill(dataUpdateTrackingTable);
                        // Each row becomes e.g. "Parts: 12 (SP:5, Ter:n/a)"; the bracketed part is
                        // left out when ServiceProviderID is null, and "n/a" stands in for a null
                        // TerritoryID. SequenceNumber is cast straight to int.
                        dutResults.AddRange(dataUpdateTrackingTable.Rows.Cast<DataRow>().Select(dataUpdateTrackingRow => String.Format("{0}: {1} {2}", dataUpdateTrackingRow["DataType"], (int)dataUpdateTrackingRow["SequenceNumber"], (dataUpdateTrackingRow["ServiceProviderID"] != DBNull.Value ? String.Format("(SP:{0}, Ter:{1})", dataUpdateTrackingRow["ServiceProviderID"], dataUpdateTrackingRow["TerritoryID"] != DBNull.Value ? dataUpdateTrackingRow["TerritoryID"] : "n/a") : "")))
                                                           .ToList());
                    }

                    // Reuses the connection opened above; SqlDataAdapter.Fill leaves an already
                    // open connection open.
                    var fileDownloadCmd = new SqlCommand(String.Format("SELECT [ServiceToolID], [FileName], [Version], [Deployed] FROM [{0}].[dbo].[FileDownloadData] WHERE IsPatchFile = 1", dbName), con);

                    // A fresh table keeps patch rows apart from tracking rows; the blank entry and
                    // heading separate the two sections in Details.
                    dataUpdateTrackingTable = new DataTable();
                    dutResults.Add("");
                    dutResults.Add("File Download Data (Patches)");
                    using (var dataUpdateTrackingAdapter = new SqlDataAdapter(fileDownloadCmd))
                    {
                        dataUpdateTrackingAdapter.Fill(dataUpdateTrackingTable);
                        dutResults.AddRange(dataUpdateTrackingTable.Rows.Cast<DataRow>().Select(dataUpdateTrackingRow => String.Format("FileName: {0}, Version: {1}, Deployed? {2}", dataUpdateTrackingRow["FileName"], dataUpdateTrackingRow["Version"], dataUpdateTrackingRow["Deployed"])).ToList());
                    }

                    return new DiagnosticsResult
                    {
                        Pass = true,
                        Message = String.Format("{1} database at version: {0}", version == null ? "0" : String.Format("{0:0.0#}", version), dbName),
                        Details = dutResults
                    };
                }
            }
            catch (Exception e)
            {
                // Any failure here, such as no connection, a missing database or table, or a
                // failed cast, becomes a failed result naming the database.
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = String.Format("Error retrieving {1} Database version: {0}", e.Message, dbName)
                };
            }
        }

        /// <summary>
        /// Looks in two registry views and passes if either holds a runtime version of at least
        /// 13.0.3.
        /// </summary>
        private static DiagnosticsResult RetrieveCrystalReportsDiagnostics()
        {
            // The default view follows the process bitness, so a 32-bit process on 64-bit Windows
            // reads the 32-bit registry node here; only the 32-bit runtime value is checked.
            using (var crystalRegistryKey = Registry.LocalMachine.OpenSubKey("Software\\SAP BusinessObjects\\Crystal Reports for .NET Framework 4.0\\Crystal Reports"))
            {
                if (crystalRegistryKey?.GetValue("CRRuntime32Version") != null)
                {
                    // Version compares component by component numerically: "13.0.30" passes
                    // because 30 > 3, "13.0.2" fails. A version string that cannot be parsed
                    // throws out of this method.
                    if (new Version(crystalRegistryKey.GetValue("CRRuntime32Version").ToString()) >= new Version("13.0.3"))
                        return new DiagnosticsResult
                        {
                            Pass = true,
                            Message = string.Format("Crystal Reports {0} installed", crystalRegistryKey.GetValue("CRRuntime32Version"))
                        };
                }
            }

            // Opens the 64-bit view explicitly and prefers the 64-bit runtime value, falling back
            // to the 32-bit one.
            using (var localMachineRegistryKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                var crystalRegistryKey = localMachineRegistryKey.OpenSubKey("Software\\SAP BusinessObjects\\Crystal Reports for .NET Framework 4.0\\Crystal Reports");
                if (crystalRegistryKey != null)
                {
                    var versionText = crystalRegistryKey.GetValue("CRRuntime64Version") ?? crystalRegistryKey.GetValue("CRRuntime32Version");
                    if (versionText != null)
                    {
                        if (new Version(versionText.ToString()) >= new Version("13.0.3"))
                            return new DiagnosticsResult
                            {
                                Pass = true,
                                Message = string.Format("Crystal Reports {0} installed", versionText)
                            };
                    }
                }
            }
            // Reached when the key is missing in both views or every version found is below
            // 13.0.3.
            return new DiagnosticsResult
            {
                Pass = false,
                Message = "Crystal Reports 13.0.3 Not Installed"
            };
        }

        private static DiagnosticsResult RetrieveMsmqDiagnostics()
        {
            // Looks for a service named exactly "MSMQ"; no match means the service is not
            // installed.
            var serviceList = ServiceController.GetServices().ToList();
            var msmqService = serviceList.Find(o => o.ServiceName == "MSMQ");
            if (msmqService == null)
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = "MSMQ is not installed"
                };
            }
            // Any state other than Running, such as Stopped or StartPending, is reported as
            // installed but not running.
            if (msmqService.Status == ServiceControllerStatus.Running)
            {
                return new DiagnosticsResult
                {
                    Pass = true,
                    Message = "MSMQ is installed and running"
                };
            }
            return new DiagnosticsResult
            {
                Pass = false,
                Message = "MSMQ is installed but is not running"
            };
        }

        private DiagnosticsResult RetrieveDSMVersion()
        {
            // Same mode switch as the other checks: DSMFT.exe in field-test mode, DSM.exe
            // otherwise.
            var dsmExecutableName = FieldTestMode ? "DSMFT" : "DSM";
            try
            {
                // Resolved against the process's current working directory, not the folder of this
                // executable; a missing file throws FileNotFoundException, caught below.
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Directory.GetCurrentDirectory(), string.Format("{0}.exe", dsmExecutableName)));

                return new DiagnosticsResult
                {
                    Pass = true,
                    Message = string.Format("{1}.exe at version {0}", fileVersionInfo.FileVersion, dsmExecutableName)
                };
            }
            catch (Exception e)
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = string.Format("Error retrieving {1}.exe version: {0}", e.Message, dsmExecutableName)
                };
            }
        }

        private DiagnosticsResult RetrievePatcherVersion()
        {
            // The executable name is used only in the error message; the patcher path is the same
            // in both modes.
            var dsmExecutableName = FieldTestMode ? "DSMFT" : "DSM";
            try
            {
                var patcherPath = Path.Combine(Directory.GetCurrentDirectory(), "ServiceToolManagerPatcher", "ServiceToolManagerPatcher.exe");
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(patcherPath);

                return new DiagnosticsResult
                {
                    Pass = true,
                    Message = string.Format("STManagerPatcher at version {0}", fileVersionInfo.FileVersion)
                };
            }
            catch (Exception e)
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = string.Format("Error retrieving patcher version for {1}: {0}", e.Message, dsmExecutableName)
                };
            }
        }

        private DiagnosticsResult RetrieveInstallationDirectoryDiagnostics()
        {
            // Resolved against the current working directory like the executable checks.
            var filename = Path.Combine(Directory.GetCurrentDirectory(), "config/DSMConfig.xml");

            if (!File.Exists(filename))
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = "DSMConfig.xml not found"
                };
            }

            XmlDocument doc;
            // FileShare.ReadWrite allows reading while another process has the file open for
            // writing.
            using (StreamReader reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // The file text goes through Encryption.Decrypt before parsing; assigning InnerXml
                // parses it, and malformed XML throws out of this method.
                doc = new XmlDocument { InnerXml = Encryption.Decrypt(reader.ReadToEnd()) };
            }

            // The indexer returns the first child element named Config, or null when the root
            // element has another name.
            var config = doc["Config"];

            if (config == null)
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = "Invalid or corrupt DSMConfig.xml file"
                };
            }

            return new DiagnosticsResult
            {
                Pass = true,
                Message = string.Format("DSMConfig found with DSM Service: {0}", config["DSM2SERVICEURL"].InnerText)
            };
        }

        /// <summary>
        /// Runs on a worker thread as part of the app-data check; the first user with a non-empty
        /// technicianID wins, and the value goes into the ticket body. If the file is absent,
        /// TechnicianId is left unchanged.
        /// </summary>
        private void PopulateTechnicianId(string appDataDirectory)
        {
            var filename = Path.Combine(appDataDirectory, "config/DSMUsers.xml");
            if (File.Exists(filename))
            {
                XmlDocument doc;
                using (StreamReader reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    doc = new XmlDocument { InnerXml = Encryption.Decrypt(reader.ReadToEnd()) };
                }

                if (doc != null)
                {
                    // Walks the child nodes of the Users element in document order.
                    foreach (XmlNode user in doc["Users"])
                    {
                        if (user.Attributes["technicianID"].Value.Length > 0)
                        {
                            TechnicianId = user.Attributes["technicianID"].Value;
                            return;
                        }
                    }
                }
            }
        }

        private DiagnosticsResult RetrieveAppDataDirectoryDiagnostics()
        {
            string dsmExecutableName = FieldTestMode ? "DSMFT" : "DSM";
            // Roaming AppData folder, with the subfolder chosen by mode.
            var applicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format("Synerex Alnolor/{0}", dsmExecutableName));

            if (!Directory.Exists(applicationDataPath))
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = string.Format("{0} Directory not found in App Data", dsmExecutableName)
                };
            }

            // Side effect of this check: the technician id is taken from the config folder inside
            // this directory.
            PopulateTechnicianId(applicationDataPath);

            return new DiagnosticsResult
            {
                Pass = true,
                Message = "App Data Directory Found"
            };
        }

        private DiagnosticsResult RetrieveServiceDocumentsDirectoryDiagnostics()
        {
            string dsmExecutableName = FieldTestMode ? "DSMFT" : "DSM";
            // Same AppData root as the previous check, one level deeper in its Config folder.
            var servicesDocumentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format("Synerex Alnolor/{0}/Config/ServiceDocuments", dsmExecutableName));

            if (!Directory.Exists(servicesDocumentPath))
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = "Service Documents Directory not found in App Data"
                };
            }

            // Only files directly in the folder are listed, as full paths.
            var files = Directory.GetFiles(servicesDocumentPath);

            return new DiagnosticsResult
            {
                Pass = true,
                Message = "Service Documents Directory Found with the following files:",
                Details = files
            };
        }

        /// <summary>
        /// Passes only when the service page loads and its body contains the expected marker text;
        /// only WebException is caught here.
        /// </summary>
        private DiagnosticsResult RetrieveConnectionDiagnostics()
        {
            try
            {
                var webRequest = WebRequest.Create("http://globalservice.corp.example/DSMService2/Services/UserService.svc");
                var response = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
                if (response.Contains("UserService Service"))
                    return new DiagnosticsResult
                    {
                        Pass = true,
                        Message = "Able to connect to internal server"
                    };
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = "Service not available"
                };
            }
            catch (WebException e)
            {
                return new DiagnosticsResult
                {
                    Pass = false,
                    Message = string.Format("Cannot connect to internal server: {0}", e.Message)
                };
            }
        }

        /// <summary>
        /// Scans recent logs of three kinds for "ERROR -" lines and records which log files to
        /// attach; every missing log, read failure or error line adds one entry to errors.
        /// </summary>
        private DiagnosticsResult RetrieveLogDiagnostics()
        {
            var errors = new List<string>();
            // Base names of the logs; each is searched as "name.log*".
            var logFileTypes = new[] { "error", "mcp-error", "printout_generation" };

            // The log folder is shared by both modes, so FieldTestMode is not consulted.
            var logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Synerex Alnolor\Logs");

            var diagnosticsResult = new DiagnosticsResult { Pass = false };

            if (!Directory.Exists(logPath))
            {
                diagnosticsResult.Message = "Missing log folder";
                return diagnosticsResult;
            }

            var dir = new DirectoryInfo(logPath);
            // Cleared on every run so earlier paths are not attached twice.
            LogFilenames.Clear();

            foreach (var logfile in logFileTypes)
            {
                IEnumerable<FileInfo> fileInfos;
                try
                {
                    // "error.log*" matches error.log and rolled files such as error.log.1, but not
                    // mcp-error.log, because the pattern is anchored at the start. Only files
                    // written within the last 72 hours are kept. The query is lazy, so the count,
                    // the AddRange and the loop below each enumerate the folder again.
                    fileInfos = dir.EnumerateFiles(logfile + ".log*")?.Where(f => f.LastWriteTime > DateTime.Now.AddDays(-3));
                }
                catch (Exception e)
                {
                    errors.Add(logfile + ": Error retrieving log file at " + logPath + ": " + e.Message + " - " + e.StackTrace);
                    continue;
                }

                // No recent file of a kind counts as an error entry.
                if (fileInfos.Count() <= 0)
                    errors.Add(logfile + ": Missing log file");
                else
                {
                    // Empty files are skipped both for attachment and for scanning.
                    LogFilenames.AddRange(fileInfos.Where(f => f.Length > 0).Select(f => f.FullName));
                    foreach (var file in fileInfos.Where(f => f.Length > 0))
                    {
                        try
                        {
                            using (var sr = file.OpenText())
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    if (line.Contains("ERROR -"))
                                    {
                                        // The following line is read and appended in parentheses,
                                        // so it is consumed and not tested itself; at end of file
                                        // it appends "()".
                                        errors.Add(file.Name + ": " + line + " (" + sr.ReadLine() + ")");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            errors.Add(logfile + ": Error retrieving log file at " + file.Name + ": " + e.Message + " - " + e.StackTrace);
                        }
                    }
                }
            }

            // Passes only with zero entries; e.g. one missing log plus two error lines gives "3
            // Errors found in log files" with those three lines as Details.
            if (errors.Count <= 0)
            {
                diagnosticsResult.Pass = true;
                diagnosticsResult.Message = "No errors found in log";
            }
            else
            {
                diagnosticsResult.Message = string.Format("{0} Errors found in log files", errors.Count);
                diagnosticsResult.Details = errors;
            }

            return diagnosticsResult;
        }

        /// <summary>
        /// Writes the report text to Filename, replacing any existing file. Only IOException is
        /// turned into a status message; other exceptions leave this method.
        /// </summary>
        private void SaveLogisticsFile()
        {
            try
            {
                using (var w = new StreamWriter(Filename))
                {
                    w.Write(GetResultText());
                }

                StatusMessage = string.Format("File saved to {0}", Filename);
            }
            catch (IOException e)
            {
                StatusMessage = string.Format("Error saving file {0}", e.Message);
            }
        }

        /// <summary>
        /// Builds one line per result and one line per detail, e.g. "Y: MSMQ is installed and
        /// running" then "- detail" lines, each ending in "\n".
        /// </summary>
        private string GetResultText()
        {
            var text = string.Empty;
            foreach (var result in Results)
            {
                text += string.Format("{0}: {1}\n", result.Pass ? "Y" : "N", result.Message);
                text = result.Details.Aggregate(text, (current, detail) => current + string.Format("- {0}\n", detail));
            }

            return text;
        }
        #endregion

        #region Submit Ticket Panel

        #region Properties

        /// <summary>
        /// Full file paths; each is opened as a mail attachment when the ticket is sent.
        /// </summary>
        public IList<string> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; RaisePropertyChanged(() => Attachments); }
        }

        public IList<BusinessService> BusinessServices
        {
            get { return _businessServices; }
        }

        public IList<string> Categories
        {
            get { return _categories; }
        }

        /// <summary>
        /// Selected support service; its Email is the ticket address and the object itself is
        /// formatted into the body.
        /// </summary>
        public BusinessService BusinessService
        {
            get { return _businessService; }
            set { _businessService = value; RaisePropertyChanged(() => BusinessService); }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; RaisePropertyChanged(() => Category); }
        }

        public string IncidentTitle
        {
            get { return _incidentTitle; }
            set { _incidentTitle = value; RaisePropertyChanged(() => IncidentTitle); }
        }

        public string IncidentDescription
        {
            get { return _incidentDescription; }
            set { _incidentDescription = value; RaisePropertyChanged(() => IncidentDescription); }
        }

        #endregion

        #region Commands

        public ICommand CloseCommand
        {
            // Ends the application with exit code 0.
            get { return new DelegateCommand(o => Application.Current.Shutdown(0)); }
        }

        public ICommand AddAttachmentCommand
        {
            get { return new DelegateCommand(AddAttachmentCommandExecuted); }
        }

        private void AddAttachmentCommandExecuted(object parameters)
        {
            // The parameter is expected to be a file path string; it is not checked here, so a
            // missing file fails only when the mail is built.
            Attachments.Add((string)parameters);
            StatusMessage = "Attachment(s) added successfully";
        }

        public ICommand SubmitTicketCommand
        {
            get { return new DelegateCommand(SubmitTicketCommandExecuted, SubmitTicketCommandCanExecute); }
        }

        /// <summary>
        /// Any exception from the SMTP attempt, including a missing attachment file, leads to the
        /// MAPI fallback. The success status is set only once one of the two returns; an exception
        /// from the fallback leaves this method before it.
        /// </summary>
        private void SubmitTicketCommandExecuted(object parameters)
        {
            try
            {
                SendEmailInternally();
            }
            catch (Exception)
            {
                SendEmailThroughOutlook();
            }

            StatusMessage = "Your ticket has been submitted successfully!";
            IsTicketSubmitted = true;
            IsSubmittingTicket = false;
        }

        private void SendEmailInternally()
        {
            var toList = new MailMessage();
            // The same address is used as sender and recipient.
            toList.From = new MailAddress(BusinessService.Email);
            toList.To.Add(new MailAddress(BusinessService.Email));
            toList.Subject = IncidentTitle;
            // Placeholders are filled out of order: {3} TechnicianId comes first, then the service
            // {0}, which is formatted through its ToString, the category {1} and the description
            // {2}.
            toList.Body = string.Format("TechnicianID: {3}\nBusiness Service: {0}\nCategory: {1}\n\nDescription: {2}", BusinessService, Category, IncidentDescription, TechnicianId);

            foreach (var attachment in Attachments)
            {
                toList.Attachments.Add(new Attachment(attachment));
            }

            // Only the host is set; port and credentials keep the SmtpClient defaults.
            var client = new SmtpClient
            {
                Host = "smtp.corp.example",
            };

            client.Send(toList);
        }

        private void SendEmailThroughOutlook()
        {
            // Hands the same attachments, recipient, subject and body as the SMTP path to the MAPI
            // class, ending with SendMailPopup.
            var sendingEmail = new MAPI();
            foreach (var attachment in Attachments)
            {
                sendingEmail.AddAttachment(attachment);
            }
            sendingEmail.AddRecipientTo(BusinessService.Email);

            sendingEmail.SendMailPopup(IncidentTitle, string.Format("TechnicianID: {3}\nBusiness Service: {0}\nCategory: {1}\n\nDescription: {2}", BusinessService, Category, IncidentDescription, TechnicianId));
        }

        private bool SubmitTicketCommandCanExecute(object parameters)
        {
            // Enabled only when a service and a category are chosen and both title and description
            // are non-empty.
            return BusinessService != null && Category != null && !string.IsNullOrEmpty(IncidentTitle) && !string.IsNullOrEmpty(IncidentDescription);
        }

        #endregion

        #endregion
    }
}
