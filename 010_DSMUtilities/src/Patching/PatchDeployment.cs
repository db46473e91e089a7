/*
 * Finds and installs patches for one service tool. GetAvailablePatchFiles asks the remote
 * file-download process for the tool's records. It keeps undeployed patch files whose version is
 * newer than the installed version recorded in DRM, and orders them by sequence number, then id.
 * DeployPatches applies them in that order through DeployPatch, which runs the console patcher on
 * the zip and then, optionally, a script in the application directory. A positive result marks the
 * record deployed, and the first failure stops the run. The two readiness queries read the tool's
 * patch state from the service-tool process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Castle.Core.Logging;
using ClientUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;

namespace DSMUtilities.Patching
{
    public class PatchDeployment
    {
        public static List<PatchData> GetAvailablePatchFiles(ServiceToolPath serviceToolPath)
        {
            // Sorting by SequenceNumber, then Id, fixes the order DeployPatches applies them in;
            // patches with equal sequence numbers go in id order.
            return Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>()
                .Call(x => x.GetFileDownloadDataByServiceTool(serviceToolPath.Name.GetDescription()))
                .Where(x => x.IsPatchFile && !x.Deployed &&
                        IsPatchFileVersionNewerThanInstalledVersion(x.ServiceTool.Name, x.Version))
                .Select(x => new PatchData(x))
                .OrderBy(x => x.SequenceNumber)
                .ThenBy(x => x.Id).ToList();
        }

        public static bool IsPatchFileVersionNewerThanInstalledVersion(string serviceToolName, string softwareVersion)
        {
            bool patchReady = false;

            // An empty or null version means false without any DRM lookup.
            if (!string.IsNullOrEmpty(softwareVersion))
            {
                // Accepts either the enum member name or its description and maps it to
                // ServiceTools for the DRM query.
                var toolName = serviceToolName.GetValueFromNameOrDescription<ServiceTools>();
                string installedVersion = Utilities.Utilities.GetApplicationAttributeFromDrm(Utilities.Utilities.ConfigurationData.UserName, toolName,
                                                    "SoftwareVersionNumber");

                //compare versions
                patchReady = ClientUtilities.Utilities.CompareVersions(softwareVersion, installedVersion) == 1;
            }
            return patchReady;
        }

        /// <summary>
        /// Determine if the service tool is in a state to be patched.  If we cannot determine - return true.
        /// </summary>
        /// <param name="serviceToolPath"></param>
        /// <returns></returns>
        public static bool IsServiceToolReadyForPatch(ServiceToolPath serviceToolPath)
        {
            bool patchReady = true;
            var tool = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>().Call(
                x => x.GetServiceToolByName(serviceToolPath.Name.GetDescription()));

            if (tool != null)
            {
                patchReady = tool.PatchReady;
            }

            return patchReady;
        }

        /// <summary>
        /// Determine if the service tool is in a state to be patched.
        /// </summary>
        /// <param name="serviceToolPath"></param>
        /// <returns>Reason patching is not available.</returns>
        public static string GetServiceToolPathReason(ServiceToolPath serviceToolPath)
        {
            // Stays null when the service-tool process returns no tool.
            string patchMessage = null; 

            var tool = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>().Call(
                x => x.GetServiceToolByName(serviceToolPath.Name.GetDescription()));

            if (tool != null)
            {
                patchMessage = tool.PatchMessage;
            }

            return patchMessage;
        }

        /// <summary>
        /// Resolved once, when the type is first initialized, so the service locator must be
        /// configured before any PatchDeployment member is used.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

        public static int  DeployPatches(ServiceToolPath serviceToolPath)
        {
            // With no available patches the loop never runs and 0 is returned, which callers
            // should not read as a success code.
            var exitCode = 0;
            var availablePatchFiles = GetAvailablePatchFiles(serviceToolPath);
            var applicationDirectory = Path.GetDirectoryName(serviceToolPath.LaunchPath);

            for (int i = 0; i < availablePatchFiles.Count; i++)
            {
                // Builds LocalUserAppDataPath\<tool description>\<patch relative path>\<patch file
                // name>, where downloaded patch zips are expected to be.
                var pathToZipFile = Path.Combine(Path.Combine(Path.Combine(
                    StaticUtilities.LocalUserAppDataPath, 
                    serviceToolPath.Name.GetDescription()), availablePatchFiles[i].PatchRelativePath), 
                    availablePatchFiles[i].PatchFileName);

                Logger.Info("ServiceTool: " + availablePatchFiles[i].ServiceTool + " Patch being applied - seq: " + 
                    availablePatchFiles[i].SequenceNumber + " ver: " + availablePatchFiles[i].SoftwareVersion + " ST Patching");

                exitCode = DeployPatch(pathToZipFile, applicationDirectory, availablePatchFiles[i].BatchFile, null);

                // Only a positive code counts as success; marking the record deployed keeps the
                // !Deployed filter from offering it again.
                if (exitCode > 0)
                {
                    MarkPatchAsDeployed(availablePatchFiles[i].Id);
                    Logger.Info("ServiceTool: " + availablePatchFiles[i].ServiceTool + " Patch success - seq: " +
                        availablePatchFiles[i].SequenceNumber + " ver: " + availablePatchFiles[i].SoftwareVersion + " ST Patching");
                }
                else
                {
                    // Later patches are not attempted after a failure, because they may depend on
                    // this one by sequence; the failing code is returned.
                    break;
                }
            }

            // Positive when every patch succeeded, 0 when there were none, otherwise the first
            // failure's code.
            return exitCode;
        }

        /// <summary>
        /// Deploys patch file(s) to service tool application directory.
        /// </summary>
        /// <param name="pathToZipFile">Path to zip file.</param>
        /// <param name="applicationDirectory">Application Directory.</param>
        /// <param name="batchFile">Optional: file name of executable to run.</param>
        /// <param name="testFile"> </param>
        /// <returns>If return is less than 1 an error occured.</returns>
        public static int DeployPatch(string pathToZipFile, string applicationDirectory, string batchFile, string testFile)
        {
            // Returned unchanged if launching the patcher throws.
            var exitCode = -10;

            // The trailing backslash is needed because the script path below is built by plain
            // concatenation, as applicationDirectory + batchFile.
            if (!applicationDirectory.EndsWith("\\"))
            {
                applicationDirectory = applicationDirectory + "\\";
            }

            // -1 means the zip or the target directory does not exist.
            if ((!System.IO.File.Exists(pathToZipFile)) || (!System.IO.Directory.Exists(applicationDirectory)))
            {
                return -1;
            }

            try
            {
                // The directory already ends in a backslash, and one more is appended before the
                // closing quote. Under Windows argument parsing a doubled backslash before a quote
                // stays a single backslash, so C:\Tool\ becomes "C:\Tool\\" and is read back as
                // C:\Tool\ without escaping the quote.
                var patcherPath = "\"" + pathToZipFile + "\"" +
                        " \"" + applicationDirectory + "\\\" ";

                var process = new System.Diagnostics.Process();

                process.EnableRaisingEvents = true;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.StartInfo.FileName = Path.Combine(Utilities.Utilities.ConfigurationData.DsmInstallDirectory,
                        "ServiceToolConsolePatcher.exe");
                process.StartInfo.Arguments = patcherPath;

                // Check Windows is Windows 7
                if (ClientUtilities.Utilities.IsWindows7())
                {
                    // The runas verb asks the shell to start the patcher elevated.
                    process.StartInfo.Verb = "runas";
                }

                process.Start();
                // Blocks the caller until the patcher ends.
                process.WaitForExit();

                exitCode = process.ExitCode;
                process.Dispose();

                // A non-positive patcher code is a failure; it is returned as is and the script is
                // not run.
                if (exitCode <= 0)
                {
                    Logger.Error(string.Format("Service Tool Patch Failed to deploy. Check results folder in patch file location for detailed error. {0} returned {1}", pathToZipFile, exitCode));
                    return exitCode;
                }
            }
            catch (Exception error)
            {
                Logger.Error("DeployPatch() error. Patch file " + pathToZipFile, error);
                return exitCode;
            }

            // The script runs only after the patcher succeeded and only when one is named.
            if (!string.IsNullOrEmpty(batchFile))
            {
                if ((!System.IO.File.Exists(applicationDirectory + batchFile)))
                {
                    // -2 means the named script is missing from the application directory.
                    return -2;
                }

                var process = new System.Diagnostics.Process();

                process.StartInfo.FileName = applicationDirectory + batchFile;
                process.StartInfo.RedirectStandardError = false;
                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.WorkingDirectory = applicationDirectory;

                // Check Windows is Windows 7
                if (ClientUtilities.Utilities.IsWindows7())
                {
                    // The shell is needed here because Verb, and so runas elevation, takes effect
                    // only with UseShellExecute.
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.Verb = "runas";
                }

                process.Start();
                process.WaitForExit();

                // Maps the script's convention onto this method's: 0 becomes 1 (success), a
                // positive code n becomes -n, and a negative code is kept. For example, a script
                // exit of 3 returns -3, so DeployPatches stops.
                exitCode = (process.ExitCode == 0 ? 1 : (process.ExitCode > 0 ? -process.ExitCode : process.ExitCode));
            }

            // Without a script, the patcher's positive code is the result.
            return exitCode;
        }

        public static void MarkPatchAsDeployed(long id)
        {
            Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x => x.MarkAsDeployed(id));
        }
    }
}
