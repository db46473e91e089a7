/*
 * Finds pending patches for a service tool and applies them through the DSMUpdateAgent client, and
 * also installs and uninstalls service tools the same way. GetAvailablePatchFiles asks the
 * file-download process for the tool's files. DeployPatchesAsync then applies the returned files
 * one by one and marks each as deployed on the server after it succeeds. The async operations
 * report results as integers: positive means success, -11 means the agent service was not found,
 * -12 means it was not running, and -1 means any other exception. The readiness and reason queries
 * read the server's service-tool record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Castle.Core.Logging;
using ClientUtilities;
using DSMUpdateAgent.Client;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;
using System.IO;


namespace DSMUtilities.Patching
{
    public class PatchDeployment
    {
        /// <summary>
        /// Resolved from the service locator when the type is first used, so the locator must be
        /// configured before any member here is called.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

        public static List<PatchData> GetAvailablePatchFiles(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath)
        {
            // A file is kept only if it is an undeployed patch whose version is newer than the
            // installed one. The build flavour must also match: `==` binds before `^`, so the test
            // is IsFtBuild XOR "name does not end in -ft.zip". For example, on an ft build
            // "x-ft.zip" gives true ^ false = true and is kept, while "x.zip" gives true ^ true =
            // false and is dropped. Results are ordered by SequenceNumber and then by Id, which is
            // the order patches are applied in.
            return Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFileDownloadDataProcess>().Call(x => x.GetFileDownloadDataByServiceTool(serviceToolPath.Name.GetDescription()))
                .Where(x => x.IsPatchFile == true)
                .Where(x => x.Deployed == false)
                .Where(x => IsPatchFileVersionNewerThanInstalledVersion(x.ServiceTool.Name, x.Version))
                .Where(x => Utilities.ConfigurationData.IsFtBuild ^ x.FileName.EndsWith("-ft.zip", StringComparison.OrdinalIgnoreCase) == false)
                .Select(x => new PatchData(x))
                .OrderBy(x => x.SequenceNumber)
                .ThenBy(x => x.Id)
                .ToList();
        }
        /// <summary>
        /// Returns false for a null or empty version without contacting DRM.
        /// </summary>
        public static bool IsPatchFileVersionNewerThanInstalledVersion(string serviceToolName, string softwareVersion)
        {
            var isNewer = false;
            if (string.IsNullOrEmpty(softwareVersion) == false)
            {
                var enumValue = serviceToolName.GetValueFromNameOrDescription<ServiceTools>();
                var currVersion = Utilities.GetApplicationAttributeFromDrm(Utilities.ConfigurationData.UserName, enumValue, "SoftwareVersionNumber");
                // Only the part before the first hyphen is compared; for example "2.3.1-beta"
                // becomes "2.3.1", and the installed version is trimmed the same way.
                softwareVersion = softwareVersion.Split('-')[0];
                currVersion = currVersion.Split('-')[0];

                // Counts as newer only when CompareVersions returns exactly 1, so equal versions
                // are not treated as newer.
                isNewer = ClientUtilities.Utilities.CompareVersions(softwareVersion, currVersion) == 1;
            }

            return isNewer;

        }


        /// <summary>
        /// Maps agent exceptions to the same negative codes as DeployPatchesAsync and passes the
        /// agent's own result through unchanged.
        /// </summary>
        public static async Task<int> UninstallServiceToolAsync(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath)
        {
            var returnValue = 0;
            var appName = serviceToolPath.Name.GetDescription();
            try
            {
                Logger.Info($"ServiceTool: {appName} being uninstalled");

                var applicationPath = Path.GetDirectoryName(serviceToolPath.LaunchPath);
                // The entry assembly's location is passed along with the tool's name, its launch
                // path and the launch path's directory.
                returnValue = await new DSMUpdateClientAdapter().RemoveServiceToolAsync(Assembly.GetEntryAssembly().Location, serviceToolPath.Name.GetDescription(), serviceToolPath.LaunchPath, applicationPath);


            }
            catch (ServiceNotFoundException ex)
            {
                Logger.Info($"ServiceTool: {appName}: DSMUpdateAgent service not found. Uninstall failed", ex);
                return -11;
            }
            catch (ServiceNotRunningException ex)
            {
                Logger.Info($"ServiceTool: {appName}: DSMUpdateAgent service not running. Uninstall failed", ex);
                return -12;
            }
            catch (Exception ex)
            {
                Logger.Info($"ServiceTool: {appName}: DSMUpdateAgent service not running. Uninstall failed", ex);
                return -1;
            }
            // Non-positive agent results are logged and returned as they are, so callers must
            // treat any value of 0 or below as failure.
            if (returnValue <= 0)
            {
                Logger.Info($"ServiceTool: {appName} uninstall failed with {returnValue}");
                return returnValue;
            }
            Logger.Info($"ServiceTool: {appName} uninstalled successfully");
            return returnValue;
        }

        /// <summary>
        /// Returns 0 when no patches are pending. Otherwise it returns the last patch's positive
        /// result, or the first failure code.
        /// </summary>
        public static async Task<int> DeployPatchesAsync(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath)
        {
            var returnValue = 0;
            var patchFiles = GetAvailablePatchFiles(serviceToolPath);
            var applicationPath = Path.GetDirectoryName(serviceToolPath.LaunchPath);
            var appName = serviceToolPath.Name.GetDescription();

            // Patches run in sequence order, and the loop stops at the first failure, so later
            // patches are never attempted after an earlier one fails.
            for (var i = 0; i < patchFiles.Count; i++)
            {
                // Builds the path LocalUserAppDataPath/appName/PatchRelativePath/PatchFileName,
                // where each downloaded patch is expected to be.
                var patchFilePath = Path.Combine(Path.Combine(Path.Combine(StaticUtilities.LocalUserAppDataPath, appName), patchFiles[i].PatchRelativePath), patchFiles[i].PatchFileName);
                Logger.Info($"ServiceTool: {patchFiles[i].ServiceTool} Patch being applied - seq: {patchFiles[i].SequenceNumber} ver: {patchFiles[i].SoftwareVersion} ST Patching");
                try
                {
                    // A new adapter is created for every patch, and the patch's BatchFile is
                    // passed to the agent.
                    returnValue = await new DSMUpdateClientAdapter().DeployServiceToolPatchAsync(patchFilePath, appName, serviceToolPath.LaunchPath, applicationPath, patchFiles[i].BatchFile, null);

                }
                catch (ServiceNotFoundException ex)
                {
                    Logger.Info($"ServiceTool: {patchFiles[i].ServiceTool}: DSMUpdateAgent service not found. Patch failed - seq: {patchFiles[i].SequenceNumber} ver: {patchFiles[i].SoftwareVersion} ST Patching", ex);
                    return -11;
                }
                catch (ServiceNotRunningException ex)
                {
                    Logger.Info($"ServiceTool: {patchFiles[i].ServiceTool}: DSMUpdateAgent service not running. Patch failed - seq: {patchFiles[i].SequenceNumber} ver: {patchFiles[i].SoftwareVersion} ST Patching", ex);
                    return -12;
                }
                catch (Exception ex)
                {
                    Logger.Info($"ServiceTool: {patchFiles[i].ServiceTool} Patch failed - seq: {patchFiles[i].SequenceNumber} ver: {patchFiles[i].SoftwareVersion} ST Patching", ex);
                    return -1;
                }
                // A zero or negative result ends deployment before the patch is marked, so the
                // failed patch is still reported as undeployed.
                if (returnValue <= 0)
                {
                    return returnValue;
                }
                // Marked only after a positive result, one patch at a time, so patches that
                // succeeded earlier keep their deployed state even if a later one fails.
                MarkPatchAsDeployed(patchFiles[i].Id);
                Logger.Info($"ServiceTool: {patchFiles[i].ServiceTool} Patch success - seq: {patchFiles[i].SequenceNumber} ver: {patchFiles[i].SoftwareVersion} ST Patching");
            }
            return returnValue;
        }

        public static void MarkPatchAsDeployed(long id)
        {
            Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFileDownloadDataProcess>().Call(x => x.MarkAsDeployed(id));

        }

        /// <summary>
        /// Defaults to true when the server has no record for the tool, so an unknown tool counts
        /// as ready.
        /// </summary>
        public static bool IsServiceToolReadyForPatch(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath)
        {
            var isServiceToolReadyForPatch = true;
            var serviceTool = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceToolProcess>()
                .Call(x => x.GetServiceToolByName(serviceToolPath.Name.GetDescription()));
            if (serviceTool != null)
            {
                isServiceToolReadyForPatch = serviceTool.PatchReady;
            }
            return isServiceToolReadyForPatch;
        }

        /// <summary>
        /// Returns null when the server has no record for the tool; otherwise returns its
        /// PatchMessage.
        /// </summary>
        public static string GetServiceToolPathReason(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath)
        {
            string serviceToolPathReason = null;
            var serviceTool = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceToolProcess>()
                .Call(x => x.GetServiceToolByName(serviceToolPath.Name.GetDescription()));
            if (serviceTool != null)
            {
                serviceToolPathReason = serviceTool.PatchMessage;
            }
            return serviceToolPathReason;
        }


        /// <summary>
        /// Returns the adapter's task directly, so exceptions reach the caller unlogged and are not
        /// mapped to the negative codes used elsewhere here.
        /// </summary>
        public static Task<int> DeployServiceToolAsync(DSMUtilities.ServiceTool.ServiceToolPath serviceToolPath, string installerFilePath, string installArguments = "")
        {
            var applicationPath = Path.GetDirectoryName(serviceToolPath.LaunchPath);
            return new DSMUpdateClientAdapter().DeployServiceToolAsync(Assembly.GetEntryAssembly().Location, serviceToolPath.Name.GetDescription(),
                                                                serviceToolPath.LaunchPath, applicationPath,
                                                                installerFilePath, installArguments);
        }

        public static int IsPatcherAgentAvailable()
        {
            var isRunning = 1;
            var isNotRunning = 0;
            // Returned when the installation check throws, for example on a WCF connection error.
            var unableToDetermine = -1;   // in case WCF connection errors occur
            var dsmAgent = new DSMUpdateClientAdapter();
            try
            {
                // Returns 1 when IsServiceInstalled reports true and 0 otherwise.
                return dsmAgent.IsServiceInstalled() ? isRunning : isNotRunning;
            }
            catch (Exception ex)
            {
                // in case of wcf errors
                Logger.Warn("Unable to verify if DSMUpdateAgent service is installed", ex);
            }

            return unableToDetermine;
        }
    }
}
