/*
 * Launches service tools and downloads their installers. The public StartServiceTool overloads
 * build each tool's command line from an auth token computed by LaunchToken, plus per-tool device,
 * document and order arguments. They pass it to the private overload, which starts the executable
 * at the launch path ServiceToolPaths holds. EasyGen is opened through a web+easygen deep link
 * instead. The instance side downloads an installer asynchronously, runs it, and reports progress
 * and completion through callbacks; the install callback is kept in a field that proc_Exited
 * reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Castle.Core.Logging;
using DSMUtilities.Utilities;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;

namespace DSMUtilities.ServiceTool
{
    public class ServiceToolUtilities
    {
        /// <summary>
        /// Shared by every download on this instance; each installer launch overwrites it, and
        /// proc_Exited invokes whichever callback was stored last.
        /// </summary>
        private Action _installCallBack;

        /// <summary>
        /// used to pass things to start the service tool.
        /// </summary>
        /// <param name="serviceTool"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static bool StartServiceTool(ServiceTools serviceTool, EventHandler callback = null)
        {

            //If already open, do not start another instance.
            if (serviceTool == ServiceTools.Lars2 && Process.GetProcessesByName("LARSII").Length > 0)
            {
                // Counted as success although nothing new starts, and the callback is not attached
                // to the already running process.
                return true;
            }
            if (serviceTool == ServiceTools.OtpGenerator && Process.GetProcessesByName("OTPGenerator").Length > 0)
            {
                return true;
            }
            if (serviceTool == ServiceTools.WorkBench && Process.GetProcessesByName("MTWorkBench").Length > 0)
            {
                return true;
            }

            if (serviceTool == ServiceTools.MiraCal &&
                !IsMiraCalEnabledForExpiringToken())
            {
                return StartServiceTool(serviceTool, "-ID:" + Utilities.ConfigurationData.UserName + " MIRACAL_LAUNCH_SECRET", callback);
            }

            // Other tools get a token computed from the current time and the tool.
            return StartServiceTool(serviceTool, LaunchToken.ComputeToken(DateTime.Now, serviceTool), callback);
        }

        private static bool IsMiraCalEnabledForExpiringToken()
        {
            var launchPath = ServiceToolPaths.Instance.GetLaunchPath(ServiceTools.MiraCal);
            // An unknown or missing executable counts as not supporting the token, which selects
            // the -ID form.
            if (string.IsNullOrEmpty(launchPath) || !File.Exists(launchPath))
            {
                return false;
            }
            return System.Reflection.AssemblyName.GetAssemblyName(launchPath).Version >= new Version("4.5.1.0");
        }

        private static string QuoteArgument(string value)
        {
            // Text that is null, empty or free of spaces, tabs and quotes is returned unquoted.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            var sb = new System.Text.StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // A run of backslashes before a quote is doubled, plus one more to escape the
                // quote; elsewhere backslashes stay literal. For example, say "hi" becomes "say
                // \"hi\"".
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: C:\My Dir\
            // becomes "C:\My Dir\\".
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }

        public static bool StartServiceTool(ServiceTools serviceTool, long deviceId,
                                     ServiceToolLaunchActions action, string documentName, long documentId,
                                     string serviceOrderNumber = null, 
                                     string serviceProvider = null,
                                     string assignmentContactData=null, string assignmentId = null,
                                     EventHandler callback = null)
        {
                // Computed before the per-tool branch, even for EasyGen, which does not use it.
                string token = LaunchToken.ComputeToken(DateTime.Now, serviceTool);
                string launchArguments = null;
                // The action's name, lowercased, is the first word of most command lines, for
                // example New becomes new.
                var viewAction = action.ToString().ToLower();

                if (serviceTool == ServiceTools.MiraCalPlus)
                {
                    switch (action)
                    {
                        case ServiceToolLaunchActions.New:
                        case ServiceToolLaunchActions.Resume:
                            // For example, New with token T, device 42 and code Doc 1 gives new
                            // --auth T --device 42 --code "Doc 1".
                            launchArguments = string.Format("{0} --auth {1} --device {2} --code {3}", 
                                viewAction, token, deviceId, QuoteArgument(documentName));

                            if (!string.IsNullOrWhiteSpace(serviceProvider))
                            {
                                launchArguments = launchArguments + " --sp " + QuoteArgument(serviceProvider);
                            }

                            if (!string.IsNullOrWhiteSpace(serviceOrderNumber))
                            {
                                launchArguments = launchArguments + " --srvorder " + QuoteArgument(serviceOrderNumber);
                            }

                            if (!string.IsNullOrWhiteSpace(assignmentContactData))
                            {
                                var contactDataBytes = System.Text.Encoding.UTF8.GetBytes(assignmentContactData);
                                // Base64 of the UTF-8 text contains no spaces or quotes, so the
                                // contact data needs no quoting.
                                var encodedContactData = System.Convert.ToBase64String(contactDataBytes);
                                launchArguments = launchArguments + " --acontactdata " + encodedContactData;
                            }

                            if (!string.IsNullOrWhiteSpace(assignmentId))
                            {
                                launchArguments = launchArguments + " --aid " + QuoteArgument(assignmentId);
                            }

                            if (action == ServiceToolLaunchActions.Resume)
                            {
                                // Only Resume adds the queue id, taken from documentId.
                                launchArguments += string.Format(" --queueid {0}", documentId);
                            }
                            break;
                        case ServiceToolLaunchActions.Settings:
                            launchArguments = viewAction + " --auth " + token;
                            break;
                    }
                }
                else if (serviceTool == ServiceTools.DocGenerator)
                {
                    // Positional form with the service provider last; a null provider formats as
                    // empty text.
                    launchArguments = string.Format("\"{0}\" {1} \"{2}\" {3} {4} {5}",
                        token, viewAction, deviceId, QuoteArgument(documentName), documentId, QuoteArgument(serviceProvider));
                }
                else if (serviceTool == ServiceTools.ISenseService)
                {
                    launchArguments = viewAction + " --auth " + token;
                }
                else if (serviceTool == ServiceTools.EasyGen)
                {
                    // Returns straight away with documentName as the deep-link id; no executable
                    // path or token is used.
                    return StartEasyGen(documentName);
                }
                else
                {
                    // Same positional form as DocGenerator, but with the service order number
                    // last.
                    launchArguments = string.Format("\"{0}\" {1} \"{2}\" {3} {4} {5}",
                                                    token, viewAction, deviceId, QuoteArgument(documentName), documentId, QuoteArgument(serviceOrderNumber));
                }

                return StartServiceTool(serviceTool, launchArguments, callback);
        }

        private static bool StartEasyGen(string documentId)
        {
            var apiUrl = Utilities.ConfigurationData.LocalDsmServiceUri;

            // The id and API URI are concatenated as given, with no URL escaping.
            var deeplink = "web+easygen://?id=" + documentId + "&api=" + apiUrl; 

            
            try
            {
                // The deep link is passed to Process.Start as its file name; any exception is
                // logged and reported as false.
                Process.Start(deeplink);
                return true;
            }
            catch (Exception e)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Error("Unable to launch EasyGen service tool: " + deeplink, e);
                return false;
            }
        }

        private static bool StartServiceTool(ServiceTools serviceTool, string arguments, EventHandler callback=null)
        {
            // True means the process started, not that the tool ran successfully; the method does
            // not wait for it.
            var success = true;

            var processStartInfo = new ProcessStartInfo();

            var exePath = ServiceToolPaths.Instance.GetLaunchPath(serviceTool);

            if (string.IsNullOrEmpty(exePath))
            {
                // An unknown tool or an empty launch path fails without logging.
                return false;
            }

            processStartInfo.FileName = exePath;
            processStartInfo.WorkingDirectory = Path.GetDirectoryName(exePath);
            processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
            processStartInfo.Arguments = arguments;
            // EnableRaisingEvents is required for Exited, and so the callback, to fire.
            var proc = new Process { StartInfo = processStartInfo, EnableRaisingEvents = true };

            if (callback != null)
            {
                proc.Exited += callback;
            }

            try
            {
                proc.Start();
            }
            catch (Exception e)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                // Single quotes in the error text are swapped for backticks before logging.
                logger.Error("Unable to launch " + exePath + ": " + e.Message.Replace('\'', '`'));
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Downloads executable from URL and then runs the executable.
        /// </summary>
        /// <param name="installationPath">URL of installation executable</param>
        /// <param name="statusUpdate">Call back action that recieves download percentage during download operation.</param>
        /// <param name="downloadCallBack">Callback action for when download operation has completed.</param>
        /// <param name="installCallBack">Callback action for when install operation has completed.</param>
        public void DownloadAndRunInstallationPackage(string installationPath, Action<string> statusUpdate,
                                                      Action downloadCallBack, Action installCallBack)
        {
            var tempPath = Path.Combine(Utilities.GetServiceToolSetupDirectory(),
                                            Path.GetFileName(installationPath));
            // Captured by the completion handler. It is set just before the download starts and
            // cleared when the download completes.
            var installationFile = "";

            var wc = new WebClient();

            wc.DownloadProgressChanged += (sender, e) =>
                {
                    if (statusUpdate != null)
                    {
                        statusUpdate(e.ProgressPercentage.ToString());
                    }
                };

            wc.DownloadFileCompleted += (sender, e) =>
                {
                    // A failed download yields an empty path, so the installer is not run.
                    var installExeFilePath = e.Error != null ? "" : installationFile;
                    installationFile=""; // reset the file name

                    var processStartInfo = new ProcessStartInfo();

                    if (string.IsNullOrEmpty(installExeFilePath))
                    {
                        if (installCallBack != null)
                        {
                            // On failure only installCallBack runs; downloadCallBack does not.
                            installCallBack();
                        }
                    }
                    else
                    {
                        if (downloadCallBack != null)
                        {
                            downloadCallBack();
                        }

                        processStartInfo.FileName = installExeFilePath;
                        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;

                        var proc = new Process {StartInfo = processStartInfo, EnableRaisingEvents = true};
                        // Stored in a field because proc_Exited is a method, not a closure, and
                        // must find the callback when the installer exits.
                        _installCallBack = installCallBack;

                        proc.Exited += proc_Exited;

                        try
                        {
                            proc.Start();
                        }
                        catch (Exception ei)
                        {
                                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                                logger.Error("Failed to launch installer : " + ei.Message.Replace('\'', '`'));

                                // Invoked directly so the install callback still runs when the
                                // installer could not start.
                                proc_Exited(this, null);
                        }
                    }
                };

            var sourceFileUri = new Uri(installationPath);
            // Set before the download starts so the completion handler reads this path.
            installationFile = tempPath;
            // Returns immediately; WebClient raises the progress and completion events on the
            // caller's synchronization context when there is one.
            wc.DownloadFileAsync(sourceFileUri, tempPath);
        }

        #region Enums

        public enum ServiceToolLaunchActions
        {
            New,
            Resume,
            Settings
        }
        #endregion

        /// <summary>
        /// Process.Exited is raised here with no SynchronizingObject, so the callback may run on a
        /// thread-pool thread rather than the caller's thread.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {
            
            if (_installCallBack != null)
            {
                _installCallBack();
            }
        }
    }
}
