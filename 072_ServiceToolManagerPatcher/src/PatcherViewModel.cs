/*
 * Runs one patch pass on a background thread and exposes its state to the window through bindable
 * properties. The constructor starts Patch asynchronously. Patch checks the installed .NET release
 * and waits for the DSM or DSMFT process to exit. It then reads undeployed patch rows from SQL
 * Server, deploys them in ascending sequence order through PatchDeployment, and marks each success
 * as deployed. Every step is logged both to the ActivityLog table and to a patch.log file, and the
 * run ends by setting Success or Failure. The isFT field, set inside Patch, and the statically
 * cached DSMPath choose the process, executable and folders that the later steps use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ServiceToolManagerPatcher.Core;
using ServiceToolManagerPatcher.Patching;

namespace ServiceToolManagerPatcher
{
    /// <summary>
    /// Property setters run on the worker thread, so change notifications reach the UI through the
    /// dispatcher captured by NotifyPropertyBase when the window thread builds this object.
    /// </summary>
    internal class PatcherViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// True when the current directory contains "DSMFT", ignoring case. Patch sets it before
        /// DSMRunning, and before any launch or registry update, because those read it to pick
        /// dsmft/DSMFT.exe instead of dsm/DSM.exe.
        /// </summary>
        private bool isFT;
        private string _text;
        private int _progress;
        private bool _success;
        private bool _failure;

        /// <summary>
        /// A null connectionString is allowed; Patch replaces it with a local default.
        /// </summary>
        public PatcherViewModel(string connectionString)
        {
            // Patch runs through the delegate's BeginInvoke on a thread-pool thread, so the window
            // can show progress while files are copied. No EndInvoke is called, so this catch is
            // the last place where an exception from Patch is observed.
            Action x = delegate
            {
                try
                {
                    Patch(connectionString);
                }
                catch (Exception)
                {
                    // The progress bar jumps to MaxProgress so a failure looks finished rather
                    // than stalled.
                    UpdateProgress("The Technician Dashboard patch could not be completed and will now close. Please refrain from restarting Technician Dashboard and contact your local helpdesk or e-mail helpdesk@servicetools.example for support.", MaxProgress);
                    Failure = true;
                }
            };
            x.BeginInvoke(null, null);
        }

        /// <summary>
        /// Gets the LaunchTechnicianDashboardCommand.
        /// </summary>
        public ICommand LaunchTechnicianDashboardCommand
        {
            get
            {
                // A new DelegateCommand is built on every read of the property.
                return new DelegateCommand(LaunchTechnicianDashboardExecuted, null);
            }
        }

        /// <summary>
        /// Method to invoke when the LaunchTechnicianDashboardCommand command is executed.
        /// </summary>
        private void LaunchTechnicianDashboardExecuted(object parameters)
        {
            var startInfo = new ProcessStartInfo();
            // The path is logged before launch so a failed start can be traced in patch.log.
            var path = Path.Combine(DSMPath, isFT ? "DSMFT.exe" : "DSM.exe");
            WriteResultsToFile("startInfo.FileName: " + path);
            startInfo.WorkingDirectory = DSMPath;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.UseShellExecute = true;
            // The executable is not started directly: explorer.exe is run with the executable path
            // as its argument, using DSMPath as the working directory.
            startInfo.FileName = Path.Combine(Environment.GetEnvironmentVariable("windir"), "explorer.exe");
            startInfo.Verb = "";
            startInfo.Arguments = path;
            Process.Start(startInfo);
            // The patcher exits straight after starting the launch and does not wait for the
            // launched program.
            Environment.Exit(0);
        }

        /// <summary>
        /// Gets the Close command.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new DelegateCommand(this.CloseExecuted, null);
            }
        }

        /// <summary>
        /// Method to invoke when the CloseCommand command is executed.
        /// </summary>
        private void CloseExecuted(object parameters)
        {
            // Environment.Exit ends the whole process, including a patch thread that may still be
            // running.
            Environment.Exit(0);
        }

        /// <summary>
        /// stores the message text to be displayed to the user.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                _text = value;
                // The property name comes from the lambda, so renaming the property keeps the
                // notification in step.
                RaisePropertyChanged(() => Text);
            }
        }

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Success.
        /// </summary>
        public bool Success
        {
            get
            {
                return _success;
            }
            set
            {
                _success = value;
                RaisePropertyChanged(() => Success);
            }
        }

        public bool Failure
        {
            get
            {
                return _failure;
            }
            set
            {
                _failure = value;
                RaisePropertyChanged(() => Failure);
            }
        }

        /// <summary>
        /// Gets the MaxProgress.
        /// </summary>
        public int MaxProgress
        {
            get
            {
                // This is a fixed scale of 4. Completion and every failure path set Progress
                // straight to this value.
                return 4;
            }
        }

        /// <summary>
        /// Gets the ProgressValue.
        /// </summary>
        /// <param name="text">
        /// The current progress.
        /// </param>
        /// <param name="progressValue">
        /// The progress Value.
        /// </param>
        private void UpdateProgress(string text, int progressValue)
        {
            // Text is set before Progress, and each setter raises its own change notification.
            Text = text;
            Progress = progressValue;
        }

        /// <summary>
        /// patch the dsm to the latest version
        /// </summary>
        public void Patch(string connectionString)
        {
            // The counter is read and then incremented. The initial message shows 0 and leaves the
            // counter at 1. "Getting patch files" shows 1, the first deployed file shows 2 and the
            // second shows 3.
            int progress = 0;

            var minFrameworkLabel = Properties.Settings.Default.MinFrameworkLabel;
            // With no argument, the code uses the ISFSDB named instance on the local machine with
            // Windows authentication and catalog DSM2.
            connectionString = connectionString ?? "data source=(local)\\ISFSDB;initial catalog=DSM2;Trusted_Connection=yes;";

            UpdateProgress("Patch initializing...", progress++);

            try
            {
                // The framework check reports at 0, so the bar stays empty until process checks
                // pass.
                UpdateProgress("Verifying required .NET Framework version...", 0);
                if (MinFrameworkVersionInstalled())
                {
                    UpdateProgress("Required .NET Framework version installed.", 0);
                }
                else
                {
                    // The abort happens before any file or database patch row is touched, so the
                    // installed software is left as it was.
                    MessageBox.Show("This patch requires .NET " + minFrameworkLabel + " or later to be installed prior to the update.  The patch has been aborted and your software has not been modified.");
                    UpdateProgress("Patching aborted.", 0);
                    WriteResultsToFile("Required .NET Framework version (" + minFrameworkLabel + ") not found.  The patch has been aborted.");
                    WriteActivity(connectionString, false, "Patch Failure - Required .NET Framework version (" + minFrameworkLabel + ") not found.", "DSM", "DSM Patching");
                    Failure = true;
                    return;
                }

                string currentDirectory = Directory.GetCurrentDirectory();
                // This is the same directory test that DSMPath uses, so isFT and the registry key
                // that DSMPath chooses agree.
                isFT = currentDirectory.IndexOf("DSMFT", StringComparison.CurrentCultureIgnoreCase) >= 0;

                WriteResultsToFile("dsmPath: " + DSMPath);

                // Each DSMRunning call polls for up to about five seconds, so two calls give the
                // process roughly ten seconds to exit.
                bool DSMIsRunning = DSMRunning();

                if (DSMIsRunning)
                {
                    UpdateProgress("Unable to close STM application, will wait five more seconds...", progress);
                    WriteResultsToFile("Unable to close STM application, will wait five more seconds");
                    DSMIsRunning = DSMRunning(); // extra grace time ...

                    if (DSMIsRunning)
                    {
                        UpdateProgress("Unable to close STM application, patching will not commence", progress);
                        WriteResultsToFile("Unable to close STM application, patching will not commence");
                        // Failure is set here, and the next block is skipped because DSMIsRunning
                        // stays true, so neither Success nor the registry update happens.
                        Failure = true;
                    }
                }

                if (!DSMIsRunning)
                {
                    UpdateProgress("Getting patch files...", progress++);
                    // The list comes back ordered by SequenceNumber ascending, or as null when no
                    // undeployed rows exist.
                    List<PatchData> serviceToolFiles = PatchDeployment.GetAvailablePatchFiles("DSM", "", connectionString);

                    // When there are no patches, the loop is skipped, but the registry version is
                    // still refreshed and the run reports success.
                    if (serviceToolFiles != null && serviceToolFiles.Count > 0)
                    {
                        string applicationDirectory = DSMPath;
                        foreach (PatchData file in serviceToolFiles)
                        {
                            // A row named patcher.zip, compared case-insensitively, is marked
                            // deployed without being extracted. It also does not advance progress.
                            if (file.PatchFileName.ToLower() == "patcher.zip")
                            {
                                PatchDeployment.MarkPatchAsDeployed(file.SequenceNumber, connectionString);
                                continue;
                            }

                            int result;
                            UpdateProgress("Deploying patch...", progress++);
                            // If IsWIndows7 is true and the row has a storage path, the zip is
                            // read from PatchStoragePath. That path is passed as both zip and
                            // directory, with the file name as testFile, and DeployPatch then
                            // unpacks it to a temporary folder first. Otherwise the zip is looked
                            // up under the install directory.
                            if (IsWIndows7() && file.PatchStoragePath != "")
                            {
                                result = PatchDeployment.DeployPatch(file.PatchStoragePath, file.PatchStoragePath, file.BatchFile, file.PatchFileName);
                                // Only a 0 result from DeployPatch marks the row, so a failed row
                                // is offered again on the next run.
                                if (result == 0)
                                {
                                    PatchDeployment.MarkPatchAsDeployed(file.SequenceNumber, connectionString);
                                    WriteActivity(connectionString, false, "Patch Success - seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version, "DSM", "DSM Patching");
                                    WriteResultsToFile("Patch " + file.PatchFileName + " successfully deployed. seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version);
                                }
                                else
                                {
                                    WriteActivity(connectionString, false, "Patch Failure - seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version + " result: " + result.ToString(), "DSM", "DSM Patching");
                                    WriteResultsToFile("Patch " + file.PatchFileName + " seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version + " failed to deploy. Result " + result.ToString());
                                    UpdateProgress("The Technician Dashboard patch could not be completed and will now close. Please refrain from restarting Technician Dashboard and contact your local helpdesk or e-mail helpdesk@servicetools.example for support.", MaxProgress);
                                    Failure = true;
                                    // Processing stops at the first failing patch. Rows marked
                                    // earlier stay marked, later rows stay undeployed, and the
                                    // registry version is not updated.
                                    return;
                                }
                            }
                            else
                            {

                                // For example, DSMPath C:\App, relative path patches and file
                                // p.zip give C:\App\DSM\patches\p.zip. If PatchRelativePath is
                                // rooted, Path.Combine drops the preceding parts.
                                result = PatchDeployment.DeployPatch(Path.Combine(Path.Combine(Path.Combine(DSMPath, @"DSM\"), file.PatchRelativePath), file.PatchFileName), applicationDirectory, file.BatchFile, "");
                                if (result == 0)
                                {
                                    PatchDeployment.MarkPatchAsDeployed(file.SequenceNumber, connectionString);
                                    WriteActivity(connectionString, false, "Patch Success - seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version, "DSM", "DSM Patching");
                                    WriteResultsToFile("Patch " + file.PatchFileName + " successfully deployed. seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version);
                                }
                                else
                                {
                                    WriteActivity(connectionString, false, "Patch Failure - seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version + " result: " + result.ToString(), "DSM", "DSM Patching");
                                    WriteResultsToFile("Patch " + file.PatchFileName + " seq: " + file.SequenceNumber.ToString() + " ver: " + file.Version + " failed to deploy. Result " + result.ToString());
                                    UpdateProgress("The Technician Dashboard patch could not be completed and will now close. Please refrain from restarting Technician Dashboard and contact your local helpdesk or e-mail helpdesk@servicetools.example for support.", MaxProgress);
                                    Failure = true;
                                    return;
                                }
                            }
                        }
                    }

                    //update version number in registry
                    UpdateVersionNumberInRegistry();

                    UpdateProgress("Patching is complete.", MaxProgress);
                    Success = true;
                }
            }
            catch (Exception ex)
            {
                // The full exception text is written first, then a one-line summary with the inner
                // exception.
                WriteResultsToFile(ex.ToString());
                WriteResultsToFile("Exception in patcher: " + ex.Message + " " + ex.InnerException);
                // If this database write also throws, for example because the server is
                // unreachable, the exception leaves Patch and the constructor's catch shows the
                // same failure message.
                WriteActivity(connectionString, false, "Patch failed to deploy. No further information could be captured", "DSM", "DSM Patching");
                UpdateProgress("The Technician Dashboard patch could not be completed and will now close. Please refrain from restarting Technician Dashboard and contact your local helpdesk or e-mail helpdesk@servicetools.example for support.", MaxProgress);
                Failure = true;
            }
        }


        /// <summary>
        /// Opens the uninstall key under HKLM read-only and finds the first subkey whose
        /// DisplayName equals the ApplicationName setting exactly, with case counting. It reopens
        /// that subkey for writing and sets DisplayVersion to the ProductVersion of the executable
        /// in DSMPath. A missing key or match leaves the registry unchanged, and any exception,
        /// such as missing write rights, is only logged.
        /// </summary>
        private void UpdateVersionNumberInRegistry()
        {
            try
            {
                var uninstallRegistryPath = Properties.Settings.Default.UninstallRegistryPath;
                using (var uninstallKey = Registry.LocalMachine.OpenSubKey(uninstallRegistryPath))
                {
                    if (uninstallKey != null)
                    {
                        string subKeyName = uninstallKey.GetSubKeyNames().Where(k =>
                        {
                            var value = uninstallKey.OpenSubKey(k).GetValue("DisplayName");
                            return value != null && value.ToString().Equals(Properties.Settings.Default.ApplicationName);
                        }).FirstOrDefault();

                        if (subKeyName != null)
                        {
                            // isFT must already be set by Patch, or the DSM.exe version is read
                            // even for a DSMFT install.
                            var version = FileVersionInfo.GetVersionInfo(Path.Combine(DSMPath, isFT ? "DSMFT.exe" : "DSM.exe")).ProductVersion;
                            uninstallKey.OpenSubKey(subKeyName, true).SetValue("DisplayVersion", version);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteResultsToFile(ex.ToString());
                WriteResultsToFile("Exception in patcher: " + ex.Message + " " + ex.InnerException);
            }
        }


        /// <summary>
        /// Polls the process list every 500 ms for a process named dsm, or dsmft when isFT is set,
        /// compared case-insensitively. ProcessName carries no .exe extension. It returns false as
        /// soon as a snapshot lacks the process, or true if it is still found after about five
        /// seconds.
        /// </summary>
        private bool DSMRunning()
        {
            var p = System.Diagnostics.Process.GetProcesses();
            DateTime exhaustionDate = DateTime.Now.AddSeconds(5); //extra grace period, just in case the process doesn't immediately disappear
            // Starting at true makes the loop check at least once instead of returning false
            // before any look.
            bool running = true; //we don't want to immediately bolt

            string processName = "dsm";
            if (isFT)
            {
                processName = "dsmft";
            }
            while (running && DateTime.Now < exhaustionDate)
            {
                bool foundProcess = false;

                foreach (System.Diagnostics.Process proc in p)
                {
                    if (proc.ProcessName.ToLower().CompareTo(processName.ToLower()) == 0)
                    {
                        foundProcess = true;
                    }
                }

                if (!foundProcess)
                {
                    running = false;
                }
                else
                {
                    // The fresh snapshot is checked only on the next pass, after the 500 ms sleep,
                    // so an exit is noticed up to half a second late.
                    p = System.Diagnostics.Process.GetProcesses();
                }

                System.Threading.Thread.Sleep(500);
            }

            return running;
        }

        /// <summary>
        /// Reads the DWORD Release value from FrameworkRegPath in the 32-bit registry view of HKLM.
        /// It returns true only when that value is at least the MinFrameworkReleaseVersion setting.
        /// A missing key or missing Release value gives false.
        /// </summary>
        private bool MinFrameworkVersionInstalled()
        {
            string frameworkRegPath = Properties.Settings.Default.FrameworkRegPath;
            long MinFrameworkReleaseVersion = Properties.Settings.Default.MinFrameworkReleaseVersion;

            using (Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(frameworkRegPath))
            {
                if (subkey != null)
                {
                    if (subkey.GetValue("Release") != null) //means 4.0 or greater in registry
                    {
                        var value = subkey.GetValue("Release");
                        if ((int)value >= MinFrameworkReleaseVersion)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return false;

        }
    

        private static string _dsmPath;
        /// <summary>
        /// Resolves the install folder from the STMPath value under HKCU Software, in the DSMFT or
        /// DSM key chosen by the current directory. It falls back to the current directory when the
        /// value is missing or empty. A found key result is cached for the process lifetime. When
        /// the key itself is absent, the current directory is returned without caching, so the next
        /// read tries the registry again.
        /// </summary>
        internal static string DSMPath
        {
            get
            {
                if (_dsmPath == null)
                {
                    string currentDirectory = Directory.GetCurrentDirectory();
                    RegistryKey rk;

                    if (currentDirectory.IndexOf("DSMFT", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        rk = Registry.CurrentUser.OpenSubKey(@"Software\Synerex Alnolor\DSMFT");
                    }
                    else
                    {
                        rk = Registry.CurrentUser.OpenSubKey(@"Software\Synerex Alnolor\DSM");
                    }

                    if (rk == null)
                    {
                        return Directory.GetCurrentDirectory();
                    }

                    string result = (string)rk.GetValue("STMPath");
                    if (result == null || result.Length == 0)
                    {
                        result = Directory.GetCurrentDirectory();
                    }
                    _dsmPath = result;
                }
                return _dsmPath;
            }
        }



        /// <summary>
        /// Runs an INSERT ... SELECT that looks up ServiceToolID by tool name, so an unknown name
        /// inserts zero rows without raising an error. The statement is executed through
        /// SqlDataAdapter.Fill, which opens and closes the connection itself; the result table
        /// stays empty.
        /// </summary>
        private static void WriteActivity(string DSMConnectionString, bool IsError, string Message, string ServiceTool, string AreaOccurred)
        {
            string sqlInsert = "INSERT INTO ActivityLog (ServiceToolID,Message,AreaOccurred,TimeStamp,IsError)";
            sqlInsert += " SELECT st.ServiceToolID, @message, @areaOccurred, @timeStamp, @isError";
            sqlInsert += "   FROM ServiceTool AS st WHERE st.ServiceToolname = @serviceTool";

            SqlDataAdapter DBAdapter = new SqlDataAdapter(sqlInsert, DSMConnectionString);
            // Single quotes in the message are stored as backticks. The values travel as
            // parameters, not as SQL text.
            DBAdapter.SelectCommand.Parameters.AddWithValue("@message", Message.Replace("'", "`"));
            DBAdapter.SelectCommand.Parameters.AddWithValue("@areaOccurred", (object)AreaOccurred ?? DBNull.Value);
            DBAdapter.SelectCommand.Parameters.AddWithValue("@timeStamp", DateTime.Now);
            DBAdapter.SelectCommand.Parameters.AddWithValue("@isError", IsError ? 1 : 0);
            DBAdapter.SelectCommand.Parameters.AddWithValue("@serviceTool", (object)ServiceTool ?? DBNull.Value);
            DataTable results = new DataTable();
            DBAdapter.Fill(results);
        }

        /// <summary>
        /// Hour, minute and second are not zero-padded: 14, 5 and 9 become "14:5:9".
        /// </summary>
        private static string GetFormattedSQLDateTime(DateTime dt)
        {
            string datestring = dt.ToString("MM/dd/yyyy");
            if (datestring.EndsWith("/")) datestring = datestring.Remove(datestring.Length - 1);

            return datestring + " " + dt.Hour.ToString() + ":" + dt.Minute.ToString() + ":" + dt.Second.ToString();
        }

        /// <summary>
        /// Logs go to a fixed folder under roaming ApplicationData when IsWIndows7 is true, and
        /// otherwise to DSMPath. Each call creates the Logs folder if needed and appends one line
        /// stamped with 24-hour local time to patch.log.
        /// </summary>
        private static void WriteResultsToFile(string results)
        {
            string directory = IsWIndows7() ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Synerex Alnolor") : PatcherViewModel.DSMPath;
            var logDirName = Path.Combine(directory, "Logs");
            if (!Directory.Exists(logDirName))
                Directory.CreateDirectory(logDirName);
            System.IO.StreamWriter stream_writer = new System.IO.StreamWriter(Path.Combine(logDirName, "patch.log"), true);
            stream_writer.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + ": " + results);
            stream_writer.Close();
        }

        /// <summary>
        /// The check reads as (Major 6 and Minor above 0) or Major above 6, because &amp;&amp;
        /// binds tighter than ||. So version 6.0 gives false, 6.1 gives true and 10.0 gives true; a
        /// non-NT platform gives false.
        /// </summary>
        internal static bool IsWIndows7()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT)
            {
                if (os.Version.Major == 6 && os.Version.Minor > 0 || os.Version.Major > 6)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
