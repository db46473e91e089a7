/*
 * Starts service tool executables with command lines built for each tool, and downloads and runs
 * service tool installers. Both public StartServiceTool overloads compute a launch token from the
 * current time and build an argument string for the specific tool. Both then hand off to the
 * private overload, which resolves the executable through ServiceToolPaths.Instance and starts the
 * process. The installer path downloads the file asynchronously with WebClient, then awaits
 * PatchDeployment.DeployServiceToolAsync and reports the outcome through callbacks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Castle.Core.Logging;
using DSMUtilities.Patching;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Core;

namespace DSMUtilities.ServiceTool
{
    public class ServiceToolUtilities
    {
        #region enums
        /// <summary>
        /// ToString().ToLower() of these values ("new", "resume", "settings") is passed to the
        /// tools as the action word.
        /// </summary>
        public enum ServiceToolLaunchActions
        {
            New,
            Resume,
            Settings
        }

        #endregion

        #region public methods
        /// <summary>
        /// Starts a service tool.
        /// This calls the overload that takes the launch arguments directly.
        /// </summary>
        /// <param name="serviceTool">Which service tool to start</param>
        /// <returns>Success of process start (not the process itself)</returns>
        public static bool StartServiceTool(ServiceTools serviceTool, EventHandler callback = null)
        {
            // For most tools the token alone becomes the whole argument string.
            string tokenArg = LaunchToken.ComputeToken(DateTime.Now, serviceTool);
            
            // For these three tools, a running process with the given name counts as success, and
            // no second instance is started.
            if (serviceTool == ServiceTools.Lars2)
            {
                if (Process.GetProcessesByName("LARSII").Length > 0)
                    return true;
            }
            else if (serviceTool == ServiceTools.OtpGenerator)
            {
                if (Process.GetProcessesByName("OTPGenerator").Length > 0)
                    return true;
            }
            else if (serviceTool == ServiceTools.WorkBench)
            {
                if (Process.GetProcessesByName("MTWorkBench").Length > 0)
                    return true;
            }
            else if (serviceTool == ServiceTools.MiraCal)
            {
                // MiraCal builds older than the version checked below get a user-id argument with
                // a fixed token instead of the time-based one.
                if (!IsMiraCalEnabledForExpiringToken())
                {
                    // Send plain token and user name
                    tokenArg = $"-ID:{Utilities.ConfigurationData.UserName} <MIRACAL_LEGACY_TOKEN>";
                }
            }
            else if (serviceTool == ServiceTools.ManagerPatcher)
            {
                // ManagerPatcher is started with no arguments.
                tokenArg = null;
            }

            return StartServiceTool(serviceTool, tokenArg, callback);
        }

        private static bool IsMiraCalEnabledForExpiringToken()
        {
            try
            {
                var miraCalAssemblyName = AssemblyName.GetAssemblyName(ServiceToolPaths.Instance.GetLaunchPath(ServiceTools.MiraCal));
                // Any failure, such as no launch path, a missing file or a file that is not a .NET
                // assembly, returns false, which selects the legacy argument form.
                return miraCalAssemblyName.Version >= new Version("4.5.1.0");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Quotes one argument using the Windows command-line parsing rules, where backslashes
        /// matter only before a double quote.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null, empty and values with no space, tab or double quote are returned unchanged;
            // null then shows up as an empty string in the interpolated command lines.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            var sb = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled, plus one to escape the quote itself, so
                // a"b becomes "a\"b"; other runs of backslashes stay as they are.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled because the closing quote follows them, so C:\My
            // Dir\ becomes "C:\My Dir\\".
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }

        /// <summary>
        /// Starts a service tool.
        /// </summary>
        /// <param name="serviceTool">Service tool to start</param>
        /// <param name="deviceId">The current customer front's device id</param>
        /// <param name="action">What action to perform</param>
        /// <param name="documentName">The name of the document being worked on</param>
        /// <param name="documentId">The id of the document being worked on</param>
        /// <param name="serviceOrderNumber">The id of the service order</param>
        /// <param name="serviceProvider">The name of the service provider</param>
        /// <param name="assignmentContactData">Contact data (name, phone, email, etc,) of the assignment as a json string</param>
        /// <param name="assignmentId">Id of the assignment within which the work is to be performed.</param>
        /// <returns>Success of process start (not the process itself)</returns>
        public static bool StartServiceTool(ServiceTools serviceTool, long deviceId, ServiceToolLaunchActions action, string documentName, long documentId, string serviceOrderNumber = null,
            string serviceProvider = null, string assignmentContactData = null, string assignmentId = null, EventHandler callback = null)
        {
            string tokenArg = LaunchToken.ComputeToken(DateTime.Now, serviceTool);
            string arguments = null;
            // For example, Resume becomes "resume".
            string strAction = action.ToString().ToLower();

            if (serviceTool == ServiceTools.MiraCalPlus)
            {
                switch (action)
                {
                    case ServiceToolLaunchActions.New:
                    case ServiceToolLaunchActions.Resume:
                        // New and Resume use option-style arguments, each optional field is added
                        // only when it is not blank, and Resume alone adds --queueid.
                        arguments = $"{strAction} --auth {tokenArg} --device {deviceId} --code {QuoteArgument(documentName)}";
                        // Add name of the service provider, if we have one.
                        if (!String.IsNullOrWhiteSpace(serviceProvider))
                        {
                            arguments = arguments + @" --sp " + QuoteArgument(serviceProvider);
                        }

                        // Add id of the service order, if we have one.
                        if (!String.IsNullOrWhiteSpace(serviceOrderNumber))
                        {
                            arguments = arguments + @" --srvorder " + QuoteArgument(serviceOrderNumber);
                        }

                        // Add data Id of Assignment, if we have one.
                        if (!String.IsNullOrWhiteSpace(assignmentContactData))
                        {
                            // Ensure the string doesn't contain any character that might break the command line.
                            var safeContactData = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(assignmentContactData));
                            // Base64 output has no spaces or quotes, so it needs no quoting.
                            arguments = arguments + @" --acontactdata " + safeContactData;
                        }

                        // Add id of Assignment, if we have one.
                        if (!String.IsNullOrWhiteSpace(assignmentId))
                        {
                            arguments = arguments + @" --aid " + QuoteArgument(assignmentId);
                        }                        

                        if (action == ServiceToolLaunchActions.Resume)
                        {
                            arguments += $" --queueid {documentId}";
                        }
                        break;
                    case ServiceToolLaunchActions.Settings:
                        {
                            arguments = strAction + @" --auth " + tokenArg;
                            break;
                        }
                }
            }
            else if (serviceTool == ServiceTools.DocGenerator)
            {
                arguments = $"\"{tokenArg}\" {strAction} \"{deviceId}\" {QuoteArgument(documentName)} {documentId} {QuoteArgument(serviceProvider)}";
            }
            else if (serviceTool == ServiceTools.ISenseService)
            {
                arguments = strAction + " --auth " + tokenArg;
            }
            else if (serviceTool == ServiceTools.EasyGen)
            {
                return StartEasyGen(documentName);
            }
            else if (serviceTool == ServiceTools.ManagerPatcher)
            {
                arguments = null;
            }
            else
            {
                // Positional form: token, action, device id, document name, document id, order
                // number. With token T, New, device 42, "Site A", id 7 and no order, this gives
                // "T" new "42" "Site A" 7 followed by a trailing space.
                arguments = $"\"{tokenArg}\" {strAction} \"{deviceId}\" {QuoteArgument(documentName)} {documentId} {QuoteArgument(serviceOrderNumber)}";
            }
            
            return StartServiceTool(serviceTool, arguments, callback);
        }

        /// <summary>
        /// The parameter receives documentName from the caller. The URL is built by plain
        /// concatenation and opened by the shell through whatever handler is registered for its
        /// scheme.
        /// </summary>
        private static bool StartEasyGen(string documentId)
        {
            var dsmUri = Utilities.ConfigurationData.LocalDsmServiceUri;
            var url = "web+easygen://?id=" + documentId + "&api=" + dsmUri;

            try
            {
                Process.Start(url);
                return true;
            }
            catch (Exception ex)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Error("Unable to launch EasyGen service tool: " + url, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns false without logging when the tool has no launch path. Otherwise it returns
        /// whether Process.Start threw, not whether the tool keeps running.
        /// </summary>
        private static bool StartServiceTool(ServiceTools serviceTool, string arguments, EventHandler callback = null)
        {
            var serviceToolStarted = true;
            var processStartInfo = new ProcessStartInfo();

            var serviceToolPath = ServiceToolPaths.Instance.GetLaunchPath(serviceTool);

            if (String.IsNullOrEmpty(serviceToolPath))
            {
                return false;
            }

            processStartInfo.FileName = serviceToolPath;
            // The tool runs with its own folder as working directory, so relative paths inside it
            // resolve there.
            processStartInfo.WorkingDirectory = Path.GetDirectoryName(serviceToolPath);
            processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
            processStartInfo.Arguments = arguments;

            // EnableRaisingEvents must be true, or Exited never fires and the callback is not
            // called.
            var serviceToolProcess = new Process
            {
                StartInfo = processStartInfo,
                EnableRaisingEvents = true
            };

            if (callback != null)
            {
                serviceToolProcess.Exited += callback;
            }

            try
            {
                serviceToolProcess.Start();
            }
            catch (Exception startException)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Error("Unable to launch " + serviceToolPath + ": " + startException.Message.Replace('\'', '`'));
                serviceToolStarted = false;
            }

            return serviceToolStarted;
        }

        /// <summary>
        /// Downloads the service tool and start the installation
        /// </summary>
        /// <param name="installationPath">source path of the service tool</param>
        /// <param name="installArguments">arguments passed to the installation</param>
        /// <param name="statusUpdate">status callback</param>
        /// <param name="downloadCallBack">download complete callback</param>
        /// <param name="installCallBack">install complete callback</param>
        public static void DownloadAndRunInstallationPackage(
            ServiceToolPath serviceTool,
            string installationPath, 
            string installArguments, 
            Action<string> statusUpdate,
            Action downloadCallBack, 
            Action<Exception> installCallBack)
        {

            // The file keeps the last segment of the source path as its name; a source ending in
            // /setup.exe is saved as setup.exe in the setup directory.
            var downloadPath = Path.Combine(Utilities.GetServiceToolSetupDirectory(), Path.GetFileName(installationPath));

            var client = new System.Net.WebClient();

            client.DownloadProgressChanged += (sender, e) =>
            {
                // Progress is reported as the percentage only, as a string such as "45".
                statusUpdate?.Invoke($"{e.ProgressPercentage}");
            };

            client.DownloadFileCompleted += async (sender, e) =>
            {
                // A failed download skips both downloadCallBack and the install step, and the
                // error goes to installCallBack.
                if (e.Error != null)
                {
                    installCallBack?.Invoke(e.Error);
                    return;
                }

                downloadCallBack?.Invoke();

                try
                {
                    var exitCode = await PatchDeployment.DeployServiceToolAsync(serviceTool, downloadPath, installArguments);

                    // A non-zero installer exit code is turned into an exception carrying that
                    // code; installCallBack gets null only on exit code 0.
                    if (exitCode != 0)
                    {
                        installCallBack?.Invoke(new Exception("Error code " + exitCode));
                        return;
                    }
                    
                    installCallBack?.Invoke(null);
                }
                catch (Exception ex)
                {
                    var logger = ServiceLocator.Current.GetInstance<ILogger>();
                    logger.Error("Failed to launch installer : " + ex.Message.Replace('\'', '`'));
                    installCallBack?.Invoke(ex);
                }
            };

            // installationPath must be an absolute URI, or the Uri constructor throws to the
            // caller before any download starts.
            var stpUri = new Uri(installationPath);
            client.DownloadFileAsync(stpUri, downloadPath);
        }
        #endregion
    }
}
