/*
 * Keeps the process-wide list of known service tools and their launch state, built lazily on the
 * first Instance access. UpdateServiceTools rebuilds the list in a fixed order. It creates entries
 * from the install-paths table plus a DSM entry, fills launch paths and setup flags from the
 * registry, then uses the user's DRM tool list to enable tools and load their version, mode flags
 * and pending patches. Lookups go by the ServiceTools enum and use the first matching entry. Each
 * ServiceToolPath holds one tool's state, and PatchCanBeApplied is derived from its Setup and
 * Updates flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Castle.Core.Logging;
using DSMUtilities.Patching;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using VALTEMEX.Core;

namespace DSMUtilities.ServiceTool
{
    public class ServiceToolPaths
    {
        #region Fields

        /// <summary>
        /// Lazy with its default thread-safe mode runs the constructor, and so the whole
        /// population, only once, on first access.
        /// </summary>
        private static Lazy<ServiceToolPaths> instanceLazy =
            new Lazy<ServiceToolPaths>(() => new ServiceToolPaths(ServiceLocator.Current.GetInstance<ILogger>()));

        /// <summary>
        /// Cleared and refilled by UpdateServiceTools. GetServiceTools returns this same list, so
        /// callers see later refreshes, and any change they make affects lookups.
        /// </summary>
        private readonly List<ServiceToolPath> _paths;

        private readonly ILogger logger;

        #endregion

        #region Properties

        public static ServiceToolPaths Instance
        {
            get { return instanceLazy.Value; }
        }

        #endregion

        #region Constructor(s)

        private ServiceToolPaths(ILogger logger)
        {
            _paths = new List<ServiceToolPath>();
            this.logger = logger;
            // Population happens during construction, so the first Instance access reads the
            // install paths, the registry and DRM, and may end the process if the install paths
            // are missing.
            UpdateServiceTools();
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// Updates service tool paths using the installation path, DRM, registry
        /// </summary>
        public void UpdateServiceTools()
        {
            // The clear prevents duplicates on repeated calls. The later steps only update
            // existing entries and never add any, so install paths must come first; Setup from the
            // registry and Updates from DRM together drive PatchCanBeApplied.
            _paths.Clear();
            PopulateFromInstallationPaths();
            UpdateLaunchPathsFromRegistry();
            UpdateSetupStatusFromDRM(Utilities.ConfigurationData.UserName);
        }

        /// <summary>
        /// Adds service tool path to the _paths list
        /// </summary>
        public void Add(ServiceTools name, string launchPath, string installationURL, bool enabled, bool setup,
                        bool toolManager = false)
        {
            var ServiceTool = new ServiceToolPath
            {
                Name = name,
                LaunchPath = launchPath,
                InstallationURL = installationURL,
                Enabled = enabled,
                Setup = setup,
                ToolManager = toolManager
            };

            // Pack URI to a png resource named after the tool's description inside this assembly.
            ServiceTool.IconURL =
                "pack://application:,,,/DSMUtilities;component/ServiceTool/" + ServiceTool.Name.GetDescription() + ".png";

            // No duplicate check is made; when two entries share a name, lookups return the first
            // one added.
            _paths.Add(ServiceTool);
        }

        public void Add(ServiceToolPath stp)
        {
            // Added as given, so IconURL stays as the caller set it, or empty by default.
            _paths.Add(stp);
        }

        /// <summary>
        /// Returns the service tool launch path
        /// </summary>
        /// <param name="name">ServiceTools enum for the name of the service tool</param>
        /// <returns></returns>
        public string GetLaunchPath(ServiceTools name)
        {
            // Null when no entry has that name.
            return GetSTPByName(name) == null ? null : GetSTPByName(name).LaunchPath;
        }

        /// <summary>
        /// returns a list of the service tools (names) in the paths
        /// </summary>
        /// <returns></returns>
        public List<string> GetServiceToolNames()
        {
            // Returns null, not an empty list, when there are no entries.
            List<string> serviceToolNames = null;

            if (_paths.Count > 0)
            {
                serviceToolNames = _paths.Select(stp => stp.Name.GetDescription()).ToList();
            }

            return serviceToolNames;
        }

        public List<ServiceToolPath> GetServiceTools()
        {
            return _paths;
        }

        public ServiceToolPath GetSTPByName(ServiceTools name)
        {
            return _paths.FirstOrDefault(stp => stp.Name.Equals(name));
        }

        /// <summary>
        /// Checks to see if the tool has been enabled
        /// </summary>
        public bool IsEnabled(ServiceTools name)
        {
            return GetSTPByName(name) != null && GetSTPByName(name).Enabled;
        }

        /// <summary>
        /// Checks to see if the service tool has been setup.
        /// </summary>
        public bool IsServiceToolSetup(ServiceTools name)
        {
            return GetSTPByName(name) != null && GetSTPByName(name).Setup;
        }

        #endregion

        #region Private Method(s)


        private void PopulateFromInstallationPaths()
        {
            // Keys are tool names or descriptions and values are installer URLs.
            Hashtable serviceToolInstallPaths = Utilities.GetServiceToolInstallPaths();

            if (serviceToolInstallPaths != null)
            {
	            foreach (string key in serviceToolInstallPaths.Keys)
	            {
                    // Each table entry starts disabled, not set up, with an empty launch path,
                    // until the registry and DRM steps update it.
                    Add(key.GetValueFromNameOrDescription<ServiceTools>(), "",
                        serviceToolInstallPaths[key].ToString(), false, false, false);
	            }

                // DSM is added only when the table loaded, and always as enabled, set up and tool
                // manager, launched from the DSM install directory.
                Add(ServiceTools.DSM, Utilities.GetDsmInstallDirectory(), "", true, true, true);
            }
            else
            {
                logger.Error(
                    "install paths.ini is missing or corrupt.  Something happened trying to determine urls for service tool installers.");
                // Ends the whole process with exit code 0 when the table is null.
                Environment.Exit(0);
            }
        }

        private void UpdateLaunchPathsFromRegistry()
        {
            // Collect exe paths for tools launched from registry
            RegistryKey toolsSubKey =
                Registry.CurrentUser.OpenSubKey("Software\\PelnoTro\\ServiceTools" +
                                                (Utilities.ConfigurationData.IsFtBuild ? "FT" : ""));

            if (toolsSubKey != null)
            {
                foreach (string valueName in toolsSubKey.GetValueNames())
                {
                    for (int pCount = 0; pCount < _paths.Count; pCount++)
                    {
                        // Registry value names are matched to tool descriptions ignoring case;
                        // names without a matching entry are skipped.
                        if (_paths[pCount].Name.GetDescription()
                                          .Equals(valueName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            _paths[pCount].LaunchPath = toolsSubKey.GetValue(valueName).ToString();
                            // Setup follows whether the registered path is non-empty, so an empty
                            // registry value leaves the tool not set up.
                            _paths[pCount].Setup = _paths[pCount].LaunchPath.Length > 0;
                        }
                    }
                }
            }

            // Collect exe paths for Lars2 (mounted to Start Menu)
            RegistryKey larsSubKey = Registry.CurrentUser.OpenSubKey("Software\\PelnoTro\\ServiceTools");

            if (larsSubKey != null)
            {
                for (int pCount = 0; pCount < _paths.Count; pCount++)
                {
                    //Specific Lars2 need to be installed in the start menu as well.  Change tool path if it exists
                    //in the reg.
                    if (_paths[pCount].Name.Equals(ServiceTools.Lars2) &&
                        larsSubKey.GetValue(ServiceTools.Lars2.GetDescription()) != null)
                    {
                        _paths[pCount].LaunchPath = larsSubKey.GetValue(ServiceTools.Lars2.GetDescription()).ToString();
                    }
                }
            }
        }

        private void UpdateSetupStatusFromDRM(string technicianID)
        {
            // Tools are named by description; names with no entry in the list are ignored.
            List<string> serviceToolNames = Utilities.GetServiceToolsFromUserDrm(technicianID);

            if (serviceToolNames != null)
            {
                foreach (string toolName in serviceToolNames)
                {
                    ServiceToolPath stp = _paths.FirstOrDefault(
                        x => x.Name.GetDescription().Equals(toolName, StringComparison.InvariantCultureIgnoreCase));

                    if (stp != null)
                    {
                        var stAttribute = Utilities.GetApplicationAttributeFromDrm(technicianID, stp.Name, "IsStandAlone");
                        string modeAttribute = Utilities.GetApplicationAttributeFromDrm(technicianID, stp.Name, "SettingsMode");
                        string assemblyVersion = Utilities.GetAssemblyVersion(stp.Name, logger);

                        // Makes a remote patch query per tool; true when at least one undeployed,
                        // newer patch exists.
                        stp.Updates = PatchDeployment.GetAvailablePatchFiles(stp).Count > 0;
                        stp.SoftwareVersion = assemblyVersion;
                        // Every tool found in the user's DRM list is enabled, whatever its
                        // registry state.
                        stp.Enabled = true;

                        if (!string.IsNullOrEmpty(modeAttribute))
                        {
                            bool spMode = stp.SettingsMode;
                            // TryParse accepts only true or false, ignoring case and surrounding
                            // spaces; any other text, such as yes, leaves the current value
                            // unchanged.
                            if (Boolean.TryParse(modeAttribute, out spMode))
                            {
                                stp.SettingsMode = spMode;
                            }
                        }

                        if (!string.IsNullOrEmpty(stAttribute))
                        {
                            bool spMode = stp.IsStandalone;
                            if (Boolean.TryParse(stAttribute, out spMode))
                            {
                                stp.IsStandalone = spMode;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ServiceToolPath
    {
        #region Properties

        public bool Enabled { get; set; }
        public string IconURL { get; set; }
        public string InstallationURL { get; set; }
        public bool IsStandalone { get; set; }
        public string LaunchPath { get; set; }
        public ServiceTools Name { get; set; }
        /// <summary>
        /// True only when the tool is set up and has pending patches.
        /// </summary>
        public bool PatchCanBeApplied { get { return Setup && Updates; } }
        public bool SettingsMode { get; set; }
        public bool Setup { get; set; }
        public string SoftwareVersion { get; set; }
        public bool ToolManager { get; set; }
        public bool Updates { get; set; }
        private string DebuggerDisplay
        {
            get
            {
                return string.Format("Name: {0}; Enabled: {1}; SoftwareVersion: {2}", 
                        Name, Enabled, SoftwareVersion);
            }
        }
        #endregion
        #region Constructor(s)

        /// <summary>
        /// Base constructor.
        /// </summary>
        public ServiceToolPath()
        {
            LaunchPath = "";
            InstallationURL = "";
            Enabled = false;
            Setup = false;
            SoftwareVersion = "";
            IconURL = "";
            SettingsMode = false;
            Updates = false;
            ToolManager = false;
            // Every default is false or empty except IsStandalone, which starts true until DRM
            // says otherwise.
            IsStandalone = true;
        }

        #endregion
    }
}
