/*
 * Keeps one process-wide list of ServiceToolPath entries and rebuilds it in three steps that must
 * run in order. First it adds every tool named in the install-paths table, plus fixed DSM and
 * ManagerPatcher entries. Next it resolves each tool's launch path from the user registry, the
 * machine registry or a per-tool default folder, and sets Setup from whether a path was found.
 * Last it marks the tools granted in the user's DRM as enabled and fills in version, patch
 * availability and attribute flags. Lookups return the first entry whose Name matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Castle.Core.Logging;
using DSMUtilities.Attributes;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;

namespace DSMUtilities.ServiceTool
{
    public class ServiceToolPaths
    {
        /// <summary>
        /// Shared by every caller through the singleton and emptied on each UpdateServiceTools
        /// call, so references to entries from an earlier build go stale after a rebuild.
        /// </summary>
        private readonly List<ServiceToolPath> _paths; 
        
        /// <summary>
        /// The list is built on first access to Instance, and the logger comes from the service
        /// locator at that point, so the locator must be set up before then.
        /// </summary>
        private static readonly Lazy<ServiceToolPaths> instanceLazy = new Lazy<ServiceToolPaths>(() => new ServiceToolPaths(ServiceLocator.Current.GetInstance<ILogger>()));

        /// <summary>
        /// Anchored at both ends, so a folder named "GPSS 3.1.0" matches and yields 3, 1 and 0,
        /// while "GPSS 3.1" or "GPSS 3.1.0 beta" do not match.
        /// </summary>
        private static readonly Regex versionRegex = new Regex(@"^GPSS (\d+)\.(\d+)\.(\d+)$", RegexOptions.Compiled);

        public static ServiceToolPaths Instance => instanceLazy.Value;

        private readonly ILogger logger;

        private ServiceToolPaths(ILogger logger)
        {
            _paths = new List<ServiceToolPath>();
            this.logger = logger;
            UpdateServiceTools();
        }

        public void UpdateServiceTools()
        {
            // Clearing first keeps repeated calls from adding duplicate entries.
            _paths.Clear();
            PopulateFromInstallationPaths();
            // Must follow population, because it walks the existing entries and overwrites their
            // LaunchPath and Setup.
            UpdateLaunchPathsFromRegistry();
            // Must come last, because it only updates entries that already exist and reads patch
            // availability for each one.
            UpdateSetupStatusFromDRM(Utilities.ConfigurationData.UserName);
        }

        public void Add(ServiceTools name, string launchPath, string installationURL, bool enabled, bool setup, bool toolManager = false)
        {
            var sp = new ServiceToolPath
            {
                Name = name,
                LaunchPath = launchPath,
                InstallationURL = installationURL,
                Enabled = enabled,
                Setup = setup,
                ToolManager = toolManager
            };
            // For example, a name whose description is "DSM" gets an icon URL ending in
            // ServiceTool/DSM.png inside this assembly's resources.
            sp.IconURL = @"pack://application:,,,/DSMUtilities;component/ServiceTool/" + sp.Name.GetDescription() + ".png";
            _paths.Add(sp);
        }

        /// <summary>
        /// Adds the given object as is, with no duplicate check, so a second entry with the same
        /// Name is never returned by GetSTPByName.
        /// </summary>
        public void Add(ServiceToolPath stp)
        {
            _paths.Add(stp);
        }

        /// <summary>
        /// Returns null both when the tool has no entry and when its entry has a null launch path.
        /// </summary>
        public string GetLaunchPath(ServiceTools name)
        {
            return GetSTPByName(name) == null ? null : GetSTPByName(name).LaunchPath;
        }

        /// <summary>
        /// Returns null rather than an empty list when no tools are loaded, so callers must check
        /// for null.
        /// </summary>
        public List<string> GetServiceToolNames()
        {
            List<string> names = null;

            if (this._paths.Count > 0)
            {
                names = this._paths.Select(stp => stp.Name.GetDescription()).ToList();
            }

            return names;
        }

        /// <summary>
        /// Returns the internal list itself, so changes a caller makes to it alter the shared
        /// state.
        /// </summary>
        public List<ServiceToolPath> GetServiceTools()
        {
            return this._paths;
        }
        
        public ServiceToolPath GetSTPByName(ServiceTools name)
        {
            return _paths.FirstOrDefault(stp => stp.Name.Equals(name));
        }

        /// <summary>
        /// False when the tool has no entry.
        /// </summary>
        public bool IsEnabled(ServiceTools name)
        {
            return (GetSTPByName(name) == null ? false : GetSTPByName(name).Enabled);
        }

        /// <summary>
        /// False when the tool has no entry.
        /// </summary>
        public bool IsServiceToolSetup(ServiceTools name)
        {
            return (GetSTPByName(name) == null ? false : GetSTPByName(name).Setup);
        }

        private void PopulateFromInstallationPaths()
        {
            Hashtable paths = Utilities.GetServiceToolInstallPaths();
            if (paths != null)
            {
                // Each key is a tool name or description that must be a string, and its value is
                // the installer URL; these entries start disabled and not set up, with no launch
                // path.
                foreach (var serviceTool in paths.Keys)
                {
                    Add(EnumExtensions.GetValueFromNameOrDescription<ServiceTools>((string) serviceTool), "", paths[serviceTool].ToString(), false, false);
                }

                // add DSM
                var dsmLaunchPath = LocateServiceTool(ServiceTools.DSM, logger);
                // DSM and ManagerPatcher are always added as enabled, set up and tool-manager
                // entries, whatever the install-paths table holds.
                Add(ServiceTools.DSM, dsmLaunchPath, "", true, true, true);

                // add manager/patcher
                var mpLaunchPath = LocateServiceTool(ServiceTools.ManagerPatcher, logger);
                Add(ServiceTools.ManagerPatcher, mpLaunchPath, "", true, true, true);
            }
            else
            {
                logger.Error(
                    "install paths.ini is missing or corrupt.  Something happened trying to determine urls for service tool installers.");
                // Without the table no list can be built, so the process logs and terminates with
                // exit code 0.
                Environment.Exit(0);
            }
        }

        private void UpdateLaunchPathsFromRegistry()
        {
            foreach (var path in _paths)
            {
                var launchPath = LocateServiceTool(path.Name, logger);
                path.LaunchPath = launchPath;
                // Setup becomes true exactly when a non-empty path was returned; for DSM and
                // ManagerPatcher a combined path is always returned without checking that the file
                // exists, so they count as set up.
                path.Setup = !string.IsNullOrEmpty(launchPath);
            }
        }
        
        /// <summary>
        /// Locate service tool via registry or default location
        /// </summary>
        public static string LocateServiceTool(ServiceTools tool, ILogger logger)
        {
            // DSM and ManagerPatcher come from fixed install directories and bypass the registry
            // and default-folder search.
            if (tool == ServiceTools.DSM)
            {
                var installDir = Utilities.GetDsmInstallDirectory();
                var exeName = Utilities.ConfigurationData.IsFtBuild ? "DSMFT.exe" : "DSM.exe";
                return System.IO.Path.Combine(installDir, exeName);
            }
            if (tool == ServiceTools.ManagerPatcher)
            {
                return System.IO.Path.Combine(Utilities.GetManagerPatcherInstallDirectory(), "ServiceToolManagerPatcher.exe");
            }
             
            // Other tools are searched in this order: the current-user key, then the local-machine
            // key, then the default folder; the first path whose file exists wins.
            var name = PrepareServiceToolRegistryKeyName(tool);

            RegistryKey registryPath = Registry.CurrentUser.OpenSubKey(name);
            var pathFromReg = LocateServiceToolAt(tool, registryPath);
            if (pathFromReg != null)
            {
                logger.DebugFormat("Service tool {0} found in user registry at {1}", tool, pathFromReg);
                return  pathFromReg;
            }

            registryPath = Registry.LocalMachine.OpenSubKey(name);
            pathFromReg = LocateServiceToolAt(tool, registryPath);
            if (pathFromReg != null)
            {
                logger.DebugFormat("Service tool {0} found in machine registry at {1}", tool, pathFromReg);
                return pathFromReg;
            }

            pathFromReg = LocateServiceToolAtDefaultLocation(tool, logger);
            if (pathFromReg != null)
            {
                logger.DebugFormat("Service tool {0} found in default location at {1}", tool, pathFromReg);
                return pathFromReg;
            }

            logger.WarnFormat("Service tool {0} not found in registry or default location", tool);
            return null;
        }

        /// <summary>
        /// A missing key gives null. A value counts only when its name equals the tool description,
        /// ignoring case, and its path points to an existing file.
        /// </summary>
        private static string LocateServiceToolAt(ServiceTools tool, RegistryKey key)
        {
            if (key == null)
            {
                return null;
            }

            foreach (var toolAndPath in key.GetValueNames())
            {
                if (tool.GetDescription().Equals(toolAndPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    var path = key.GetValue(toolAndPath).ToString();
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Trims whitespace from the directory part only; for example, a directory
                        // of "C:\Tools\X " and a file of x.exe becomes C:\Tools\X\x.exe.
                        path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path).Trim(), System.IO.Path.GetFileName(path));
                        if (System.IO.File.Exists(path))
                            return path;
                    }
                }
            }
            return null;
        }

        private static string PrepareServiceToolRegistryKeyName(ServiceTools tool)
        {
            string name = @"Software\Synerex Alnolor\ServiceTools";
            // The key gets an FT suffix, as in ServiceToolsFT, only when the build is an FT build
            // and the tool itself reports IsFT.
            if (Utilities.ConfigurationData.IsFtBuild && tool.IsFT())
            {
                name += @"FT";
            }
            return name;
        }

        /// <summary>
        /// Returns the expected executable path for a known tool only if that file exists; tools
        /// without a case in the switch give null.
        /// </summary>
        private static string LocateServiceToolAtDefaultLocation(ServiceTools tool, ILogger logger)
        {
            logger.WarnFormat("Service tool {0} not found in registry, checking default location", tool);

            string fullPath = null;
            try
            {
                // Most tools are looked up under the 32-bit Program Files folder; the GPSS case
                // uses the native Program Files folder instead.
                var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                
                switch (tool)
                {
                    case ServiceTools.RetailSuite:
                        // Since RetailSuite is essentially MTProfileBuilder, let's use its install location.
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\MTProfileBuilder\MTProfileBuilder.exe");
                        break;
                    case ServiceTools.LabelDesigner:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\LabelDesigner\LD.exe");
                        break;
                    case ServiceTools.GPSS:
                        var folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"SYNEREX ALNOLOR");
                        if (System.IO.Directory.Exists(folder))
                        {
                            // Versions are compared numerically, so "GPSS 2.10.0" is checked
                            // before "GPSS 2.9.5", even though a string sort would put it after.
                            var versions = System.IO.Directory.GetDirectories(folder).Select(dir => new { Dir = dir, Match = versionRegex.Match(System.IO.Path.GetFileName(dir)) }).Where(x => x.Match.Success).Select(x => new { x.Dir, Version = new Version(int.Parse(x.Match.Groups[1].Value), int.Parse(x.Match.Groups[2].Value), int.Parse(x.Match.Groups[3].Value)) }).OrderByDescending(x => x.Version);
                            foreach (var v in versions)
                            {
                                var files = System.IO.Directory.GetFiles(v.Dir, "GPSS Service Client.exe", System.IO.SearchOption.AllDirectories);
                                if (files.Length > 0)
                                {
                                    // Returns directly from the newest version folder that holds
                                    // the client executable anywhere below it, searching
                                    // subfolders too; if no folder holds it, fullPath stays null.
                                    return files[0];
                                }
                            }
                        }
                        break;
                    case ServiceTools.DRecs:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\EngDrecs\DrecDSM.exe");
                        break;
                    case ServiceTools.Lars2:
                        fullPath = System.IO.Path.Combine(programFiles, @"SYNEREX ALNOLOR\LARS II\LARSII.EXE");
                        break;
                    case ServiceTools.MiraCalPlus:
                        if (Utilities.ConfigurationData.IsFtBuild)
                        {
                            fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\MiraCal Plus FT\MiraCalPlusFT.exe");
                        }
                        else
                        {
                            fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\MiraCal Plus\MiraCalPlus.exe");
                        }
                        break;
                    case ServiceTools.ISenseService:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\iSenseService\iSenseService.exe");
                        break;
                    case ServiceTools.Insite:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\InSiteCSL\InSite.exe");
                        break;
                    case ServiceTools.V5ServiceAccess:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\Service Challenge Response Tool\ChallengeResponseTool.exe");
                        break;
                    case ServiceTools.Lars3:
                        if (Utilities.ConfigurationData.IsFtBuild)
                        {                          
                            fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\LARS IIIFT\LARSIIIFT.exe");
                        }
                        else
                        {
                            fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\LARS III\LARSIII.exe");
                        }
                        break;
                    case ServiceTools.MiraCal:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\MiraCal\MiraCalApp.exe");
                        break;
                    case ServiceTools.DocGenerator:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\DocGenerator\DocGenerator.exe");
                        break;
                    case ServiceTools.V5HeadCalibration:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\V5 Head Calibration Tool\HeadCalibrationTool.exe");
                        break;
                    case ServiceTools.OtpGenerator:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\ServiceTools\OTPGenerator\OTPGenerator.exe");
                        break;
                    case ServiceTools.WorkBench:
                        fullPath = System.IO.Path.Combine(programFiles, @"Synerex Alnolor\MTWorkBench3\MTWorkBench.exe");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an unreadable folder or a version number too large for
                // int.Parse, is logged, and the method then goes on to the existence check and
                // returns null if no path was set.
                logger.ErrorFormat("Error locating service tool {0} at default location: {1}", tool, ex.Message);
            }

            if (!string.IsNullOrEmpty(fullPath) && System.IO.File.Exists(fullPath))
                return fullPath;

            return null;
        }

        /// <summary>
        /// Update the user's service tools from the DRM
        /// </summary>
        /// <param name="technicianID">The user for which to check the DRM</param>
        private void UpdateSetupStatusFromDRM(string technicianID)
        {
            // A null list leaves every entry unchanged, so only DSM and ManagerPatcher stay
            // enabled.
            List<string> serviceTools = Utilities.GetServiceToolsFromUserDrm(technicianID);

            if (serviceTools != null)
            {
                foreach (var toolName in serviceTools)
                {
                    // DRM names are matched to entries by description, ignoring case; names with
                    // no loaded entry are skipped.
                    var serviceToolConfig = _paths.FirstOrDefault(x => x.Name.GetDescription().Equals(toolName, StringComparison.InvariantCultureIgnoreCase));
                    if (serviceToolConfig != null)
                    {
                        var isStandalone = Utilities.GetApplicationAttributeFromDrm(technicianID, serviceToolConfig.Name, "IsStandAlone");
                        var settingsMode = Utilities.GetApplicationAttributeFromDrm(technicianID, serviceToolConfig.Name, "SettingsMode");
                        var version = Utilities.GetAssemblyVersion(serviceToolConfig.Name, logger);

                        // Updates is true when at least one patch file is available; together with
                        // Setup it drives PatchCanBeApplied.
                        serviceToolConfig.Updates = Patching.PatchDeployment.GetAvailablePatchFiles(serviceToolConfig).Count > 0;
                        serviceToolConfig.SoftwareVersion = version;
                        serviceToolConfig.Enabled = true;

                        if (!string.IsNullOrEmpty(settingsMode))
                        {
                            // SettingsMode and IsStandalone are changed only when the DRM value
                            // parses as "true" or "false", ignoring case; an empty or other value
                            // keeps the current setting.
                            bool sm = serviceToolConfig.SettingsMode;
                            if (Boolean.TryParse(settingsMode, out sm))
                            {
                                serviceToolConfig.SettingsMode = sm;
                            }
                        }
                        
                        if (!string.IsNullOrEmpty(isStandalone))
                        {
                            bool isSa = serviceToolConfig.IsStandalone;
                            if (Boolean.TryParse(isStandalone, out isSa))
                            {
                                serviceToolConfig.IsStandalone = isSa;
                            }
                        }
                    }
                }
            }
        }
    }
}
