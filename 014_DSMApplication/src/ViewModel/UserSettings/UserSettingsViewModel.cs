/*
 * Exposes the signed-in user's profile, connection status, versions and installed service tools to
 * a settings view, and runs the install, patch, uninstall, language, signature and EULA actions
 * from that view. SetupUserSettings must run first: it stores the user name and the DSM service
 * tool path that later setters and commands rely on, and it fills the bound properties from the
 * stored user information. Long operations mark both this view model and the parent window busy
 * through SetGlobalBusy and clear both through SetGlobalIdle. After an install, patch or
 * uninstall, UpdateServiceTools reloads the filtered tool list so the view shows the new state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.ViewModels.SignatureCapture;
using DSMApplication.Utility;
using DSMUtilities;
using DSMUtilities.Localization;
using DSMUtilities.Patching;
using DSMUtilities.ServiceTool;
using FluentNHibernate.Conventions;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace DSMApplication.ViewModel.UserSettings
{
    public class UserSettingsViewModel : DSMBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Parent window view model: it receives the busy and idle calls, owns the dialogs opened
        /// here, and performs re-authentication, patch popups and tool patching.
        /// </summary>
        private readonly MainWindowViewModel _parentViewModel;

        private bool _autoConnection;

        private string _divPermissions;

        private bool _fileDistributionAllowed;

        private string _languagePermissions;

        private string _moPermissions;

        private string _sbuPermissions;

        private byte[] _signatureImage;

        private byte[] _serviceProviderLogo;

        /// <summary>
        /// Key for every per-user read and write in this class; it stays null until
        /// SetupUserSettings runs.
        /// </summary>
        private string _userName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Keeps only the parent reference; no data is loaded until SetupUserSettings is called.
        /// </summary>
        public UserSettingsViewModel(MainWindowViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Reloads every bound value for the given user, then raises change notifications at the
        /// end so the view refreshes once for both the found and not-found branches.
        /// </summary>
        public void SetupUserSettings(string userName, ServiceToolPaths serviceToolpath)
        {
            _userName = userName;
            var userInformation = Utilities.GetUserInformation(userName);
            if (userInformation != null)
            {
                FileDistributionAllowed = userInformation.FileDistributionAllowed;
                TechnicianID = userInformation.TechnicianId;
                // The diagnostic tool button is hidden for direct technicians and shown for
                // everyone else.
                ShowDiagnosticToolButton = !userInformation.IsDirectTechnician;
                SAPID = userInformation.SapUserId;
                SAPType = userInformation.SapUserType;
                MOPermissions = userInformation.MO;
                LanguagePermissions = userInformation.Language;
                DivPermissions = userInformation.Div;
                SBUPermissions = userInformation.SBU;
                ServiceProviders = "";
                ServiceTools = FilterServiceTools(serviceToolpath.GetServiceTools());
                // An empty signature array is turned into null, so the view treats it the same as
                // having no signature.
                SignatureImage = (userInformation.SignatureImage == null || userInformation.SignatureImage.Length == 0) ? null : userInformation.SignatureImage;
                RaisePropertyChanged(() => SignatureImage);
                ServiceProviderLogo = userInformation.ServiceProviderLogo.IsNotEmpty() ? userInformation.ServiceProviderLogo : null;

                //ServiceProviders
                var data = new Dictionary<string, List<string>>();
                if (userInformation.ServiceProviders != null)
                {
                    foreach (var serviceProvider in userInformation.ServiceProviders)
                    {
                        if (data.ContainsKey(serviceProvider.ServiceProviderId))
                        {
                            data[serviceProvider.ServiceProviderId].Add(serviceProvider.ServiceTerritory);
                        }
                        else
                        {
                            data.Add(serviceProvider.ServiceProviderId, new List<string> { serviceProvider.ServiceTerritory });
                        }
                    }
                }
                else
                {
                    // UserFile is corrupted, so flag this
                    userInformation.IsUserFileCorrupted = true;
                }
                // Builds the display text; for example (P1,T1), (P1,T2), (P2,T3) gives "P1 (T1,
                // T2), P2 (T3)", with providers in the order the dictionary returns its keys.
                foreach (var key in data.Keys)
                {
                    if (ServiceProviders.Length > 0)
                    {
                        ServiceProviders += ", ";
                    }
                    ServiceProviders += key;
                    var terrs = " (";
                    foreach (var territory in data[key])
                    {
                        // terrs starts as " (" with length 2, so a greater length means a
                        // territory is already present and a separator is needed.
                        if (terrs.Length > 2)
                        {
                            terrs += ", ";
                        }
                        terrs += territory;
                    }
                    terrs += ")";
                    ServiceProviders += terrs;
                }

                DSMVersion = ClientUtilities.Utilities.SoftwareVersion;
                // Defaults to the client version and is replaced by the assembly description
                // attribute when the executing assembly has one.
                SoftwareVersion = ClientUtilities.Utilities.SoftwareVersion;
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    SoftwareVersion = ((AssemblyDescriptionAttribute)attributes[0]).Description;
                }

                var lastServerConnection = userInformation.LastServerConnection;
                var authenticationPeriod = Utilities.GetAuthenticationPeriod(userName);
                // DateTime.MinValue marks a user who has never connected, and that case shows the
                // translated "unknown" text.
                LastServerConnection = lastServerConnection != DateTime.MinValue ? lastServerConnection.ToString() : TranslationSupport.GetText("USERSETTINGS_MESSAGE_UNKNOWN");
                ServerConnection = "Connected to " + Utilities.ConfigurationData.GetDsmServerWebServiceBaseAddress(Utilities.IsDirectUser());
                // Next due connection is the last DSM authentication date plus the period; with no
                // stored date it counts from now, so a 30-day period gives today plus 30 days.
                NextConnection = (Utilities.GetLastAuthenticationDate(userName, DSMUtilities.ServiceTools.DSM)?.AddDays(authenticationPeriod) ?? DateTime.Now.AddDays(authenticationPeriod)).ToString();
                // Writes the field directly rather than the property, so loading the value does
                // not persist it back through UpdateUserDrmAttribute.
                _autoConnection = Authentication.CheckConnectOnStartup(userName);

                // Kept for UpgradeDSMCommand, which looks up patch files for this path again when
                // it runs.
                DSMStp = serviceToolpath.GetSTPByName(DSMUtilities.ServiceTools.DSM);
                var availablePatchFiles = PatchDeployment.GetAvailablePatchFiles(DSMStp);
                // A null or empty patch list both mean no patch is available.
                PatchAvailable = availablePatchFiles != null && availablePatchFiles.Count > 0;
                RaisePropertyChanged(() => PatchAvailable);
            }
            else
            {
                // When no user information is found, these values are reset; SAPID, SAPType and
                // the permission properties keep whatever they held before.
                TechnicianID = "";
                ServiceProviders = "";
                if(ServiceTools != null)
                    ServiceTools.Clear();
                LastServerConnection = TranslationSupport.GetText("USERSETTINGS_MESSAGE_UNKNOWN");
                _autoConnection = false;
                ShowDiagnosticToolButton = false;
            }
            RaisePropertyChanged(() => TechnicianID);
            RaisePropertyChanged(() => SAPID);
            RaisePropertyChanged(() => SAPType);
            RaisePropertyChanged(() => ServiceProviders);
            RaisePropertyChanged(() => ServiceTools);
            RaisePropertyChanged(() => LastServerConnection);
            RaisePropertyChanged(() => NextConnection);
            RaisePropertyChanged(() => AutoConnection);
            RaisePropertyChanged(() => DSMVersion);
            RaisePropertyChanged(() => SoftwareVersion);
            RaisePropertyChanged(() => ShowDiagnosticToolButton);
        }

        /// <summary>
        /// Marks both the parent window and this view model busy; every call is paired with
        /// SetGlobalIdle, usually in a finally block.
        /// </summary>
        private void SetGlobalBusy(string message = null)
        {
            _parentViewModel.SetBusy(message);
            SetBusy(message);
        }

        private void SetGlobalIdle()
        {
            _parentViewModel.SetIdle();
            SetIdle();
        }

        /// <summary>
        /// Asks for confirmation, refuses to act while the tool's launch file is in use, runs the
        /// uninstall with the busy overlay shown, then reports the result code and reloads the tool
        /// list.
        /// </summary>
        public async Task UninstallServiceToolAsync(ServiceToolPathsViewModel serviceToolPaths)
        {
            var serviceToolPath = serviceToolPaths.GetServiceToolPath();
            var toolName = serviceToolPath.Name.GetDescription();
            if (MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_QUESTION"), toolName, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;

            // Starts as true so that a failed in-use check counts as "in use" and blocks the
            // uninstall.
            var fileIsUsed = true;
            try
            {
                fileIsUsed = ProcessUtility.IsFileUsedByProcess(serviceToolPath.LaunchPath);
            }
            catch (Exception ex)
            {
                Logger.Error($"Error while checking LunchPath {serviceToolPath.LaunchPath}", ex);
            }

            if (fileIsUsed == false)
            {
                // Only an initial value; if the uninstall throws, the exception leaves the method
                // after the finally block, and this switch is never reached.
                int code = -99999;

                SetGlobalBusy(TranslationFactory.Instance.TranslationSupport.GetText("TEXT_UNINSTALLINPROGRESS"));
                try
                {
                    code = await PatchDeployment.UninstallServiceToolAsync(serviceToolPath);
                }
                finally
                {
                    SetGlobalIdle();
                }

                string message;
                // Codes 0 and 1 both count as success; -10 and -2 share one message; any other
                // code is shown with the number appended.
                switch (code)
                {
                    case -10:
                    case -2:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR_UNINSTALLINFONOTFOUND");
                        break;

                    case -11:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR_NOAGENT");
                        break;

                    case -12:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR_AGENTNOTWORKING");
                        break;

                    case -1:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR_STINFONOTFOUND");
                        break;

                    case 0:
                    case 1:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_SUCCESS");
                        break;

                    default:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR_UNKNOWNCODE") + code;
                        break;
                }

                WPFMessageManager.Instance.DisplayMessage(this, message, toolName);
                // Forces a fresh read of service tool definitions so the removed tool disappears
                // from the list.
                UpdateServiceTools(true);
            }
            else
            {
                MessageBox.Show(VALTEMEX.WPF.Core.DataModels.Helpers.GetDescription(serviceToolPath.Name) + " " + TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_UNINSTALL_ERROR"), toolName);
            }
        }

        /// <summary>
        /// Checks that the tool is ready for patching, shows the reason when it is not, refuses
        /// while the launch file is in use, then deploys patches and reports the result code.
        /// </summary>
        public async Task UpdateServiceToolAsync(ServiceToolPathsViewModel serviceToolPaths)
        {
            var serviceToolPath = serviceToolPaths.GetServiceToolPath();
            var toolName = serviceToolPath.Name.GetDescription();

            if (PatchDeployment.IsServiceToolReadyForPatch(serviceToolPath) == false)
            {
                var problem = PatchDeployment.GetServiceToolPathReason(serviceToolPath);
                // A non-empty reason is appended to the first message; otherwise a general second
                // message is shown.
                if (string.IsNullOrEmpty(problem) == false)
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE1") + " " + problem, toolName);
                }
                else
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE2"), toolName);
                }
                return;
            }

            // True by default, so an exception from the check blocks patching instead of allowing
            // it.
            var fileIsUsed = true;
            try
            {
                fileIsUsed = ProcessUtility.IsFileUsedByProcess(serviceToolPath.LaunchPath);
            }
            catch (Exception ex)
            {
                Logger.Error($"Error while checking LunchPath {serviceToolPath.LaunchPath}", ex);
            }

            if (fileIsUsed == false)
            {
                int code = -99999;

                SetGlobalBusy(TranslationFactory.Instance.TranslationSupport.GetText("TEXT_PATCHINPROGRESS"));
                try
                {
                    code = await PatchDeployment.DeployPatchesAsync(serviceToolPath);
                }
                finally
                {
                    SetGlobalIdle();
                }

                string message;
                // Unlike uninstall, only 1 counts as success here; 0 shares the message used for
                // -10 and -2.
                switch (code)
                {
                    case -10:
                    case -2:
                    case 0:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOBATCH");
                        break;

                    case -11:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOAGENT");
                        break;

                    case -12:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_AGENTNOTWORKING");
                        break;

                    case -1:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_FILENOTFOUND");
                        break;

                    case 1:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_SUCCESS");
                        break;

                    default:
                        message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_UNKNOWNCODE") + code;
                        break;
                }

                WPFMessageManager.Instance.DisplayMessage(this, message, toolName);
                UpdateServiceTools(true);
            }
            else
            {
                MessageBox.Show(VALTEMEX.WPF.Core.DataModels.Helpers.GetDescription(serviceToolPath.Name) + " " + TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR"), toolName);
            }
        }

        /// <summary>
        /// Rebuilds ServiceTools from the shared ServiceToolPaths instance, first reloading tool
        /// definitions when forced, with the busy overlay shown throughout.
        /// </summary>
        public void UpdateServiceTools(bool forceServiceToolDefinitionUpdate)
        {
            SetGlobalBusy();
            try
            {
                if (forceServiceToolDefinitionUpdate)
                {
                    ServiceToolPaths.Instance.UpdateServiceTools();
                }
                var stps = ServiceToolPaths.Instance.GetServiceTools();
                // ServiceTools raises no notification on its own, so it is cleared and announced
                // before the new list is assigned and announced, which makes bindings see two
                // separate changes.
                ServiceTools = null;
                RaisePropertyChanged(() => ServiceTools);
                ServiceTools = FilterServiceTools(stps);
                RaisePropertyChanged(() => ServiceTools);
            }
            finally
            {
                SetGlobalIdle();
            }
        }

        /// <summary>
        /// Keeps enabled tools that are not tool managers and wraps each in a view model; an empty
        /// input gives an empty list.
        /// </summary>
        private static IList<ServiceToolPathsViewModel> FilterServiceTools(IEnumerable<ServiceToolPath> serviceTools)
        {
            return serviceTools.Where(x => x.Enabled && !x.ToolManager).Select(x => new ServiceToolPathsViewModel(x)).ToList();
        }

        #endregion Methods

        #region Properties

        public bool AutoConnection
        {
            get { return _autoConnection; }
            // Each change is persisted at once as the "AutoConnect" DSM attribute, stored as
            // bool.ToString() text ("True" or "False"); no change notification is raised here.
            set
            {
                _autoConnection = value;
                Utilities.UpdateUserDrmAttribute(_userName,
                    DSMUtilities.ServiceTools.DSM, "AutoConnect", _autoConnection.ToString());
            }
        }

        public IList<TranslationLanguage> AvailableLanguages
        {
            get
            {
                return TranslationFactory.Instance.TranslationSupport.AvailableLanguages;
            }
        }

        public ICommand DiagnosticToolCommand
        {
            get
            {
                // A new command is built on every read; a failure to start the executable is
                // logged and not shown to the user.
                return new DelegateCommand(() =>
                {
                    try
                    {
                        var startInfo = new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = "TechnicianDashboardDiagnosticTool.exe",
                        };
                        var proc = new System.Diagnostics.Process
                        {
                            StartInfo = startInfo
                        };
                        proc.Start();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error running TechnicianDashboardDiagnosticTool", ex);
                    }
                });
            }
        }

        public string DivPermissions
        {
            get { return _divPermissions; }
            set
            {
                _divPermissions = value;
                RaisePropertyChanged(() => DivPermissions);
            }
        }

        public string DSMVersion { get; set; }

        public bool FileDistributionAllowed
        {
            get
            {
                return _fileDistributionAllowed;
            }

            set
            {
                _fileDistributionAllowed = value;
                RaisePropertyChanged(() => FileDistributionAllowed);
            }
        }

        public ICommand UninstallServiceToolCommand
        {
            get
            {
                // Each read returns a new AsyncCommand wrapping UninstallServiceToolAsync, with
                // the selected tool row as the parameter.
                return new AsyncCommand<ServiceToolPathsViewModel>(UninstallServiceToolAsync);
            }
        }

        public ICommand InstallServiceToolCommand
        {
            get
            {
                // Installs the selected tool: EasyGen only opens its installation URL, while every
                // other tool needs EULA acceptance and a non-empty URL before the package is
                // downloaded and run.
                return new DelegateCommand<ServiceToolPathsViewModel>(stp =>
                {
                    if (stp.Name == DSMServiceDocuments.EasyGen.EasyGenStatic.ServiceToolName)
                    {
                        // EasyGen special case, so we just send user to installation URI
                        System.Diagnostics.Process.Start(stp.InstallationURL);
                        return;
                    }
                    else
                    {
                        // Busy is set before the modal EULA dialog; each early return below clears
                        // it with SetIdle.
                        SetBusy();
                        // Show the EULA first
                        var eulaViewModel = new EULAViewModel("default", stp.ServiceToolsName, false);
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.EULA, eulaViewModel, _parentViewModel);
                        if (eulaViewModel.AcceptEULA == false)
                        {
                            SetIdle();
                            return;
                        }

                        var downloadInstallationURL = stp.InstallationURL;

                        if (downloadInstallationURL.Length == 0)
                        {
                            WPFMessageManager.Instance.DisplayMessage(this, $"{TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STINSTALLERERROR_TEXT")}'{stp.Name}'");
                            SetIdle();
                            return;
                        }

                        WPFMessageManager.Instance.DisplayMessage(this, stp.Name + " " + TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STINSTALLER_TEXT"));

                        // The progress callback shows the download percentage, the second callback
                        // switches to global busy for installation, and the last callback receives
                        // the error or null when finished.
                        ServiceToolUtilities.DownloadAndRunInstallationPackage(stp.GetServiceToolPath(),  downloadInstallationURL, string.Empty,
                           status => { SetBusy(TranslationFactory.Instance.TranslationSupport.GetText("STATUS_LBL_DOWNLOADFILE") + " " + status + "%"); },
                           () => { SetGlobalBusy(TranslationFactory.Instance.TranslationSupport.GetText("STATUS_LBL_INSTALLING") + " " + stp.Name); },
                           error =>
                           {
                               if (error != null)
                               {
                                   var message = $"{TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STINSTALLERERROR_TEXT")} '{stp.Name}': {error}";

                                   if (error is DSMUpdateAgent.Client.ServiceNotFoundException)
                                   {
                                       message = $"'{stp.Name}': {TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOAGENT")}";
                                   }
                                   else if (error is DSMUpdateAgent.Client.ServiceNotRunningException)
                                   {
                                       message = $"'{stp.Name}': {TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_AGENTNOTWORKING")}";
                                   }

                                   // On failure the busy state is cleared here, because nothing
                                   // else ends it after the download started.
                                   WPFMessageManager.Instance.DisplayMessage(this, message);
                                   SetGlobalIdle();
                               }
                               else
                               {
                                   // On success the parent patches the new tool; the continuation
                                   // reloads the list and clears busy whether or not the patch
                                   // task failed.
                                   _parentViewModel.PatchServiceToolAsync(stp.GetServiceToolPath()).ContinueWith((task) =>
                                   {
                                       UpdateServiceTools(true);
                                       SetGlobalIdle();
                                   });
                               }
                           });
                    }
                });
            }
        }

        public string LanguagePermissions
        {
            get { return _languagePermissions; }
            set
            {
                _languagePermissions = value;
                RaisePropertyChanged(() => LanguagePermissions);
            }
        }

        public string LastServerConnection { get; set; }

        public string MOPermissions
        {
            get { return _moPermissions; }
            set
            {
                _moPermissions = value;
                RaisePropertyChanged(() => MOPermissions);
            }
        }

        public string NextConnection { get; set; }

        public bool PatchAvailable { get; set; }

        public ICommand ReAuthenticateCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    _parentViewModel.ReAuthenticate();
                });
            }
        }

        public string SAPID { get; set; }

        public string SAPType { get; set; }

        public string SBUPermissions
        {
            get { return _sbuPermissions; }
            set
            {
                _sbuPermissions = value;
                RaisePropertyChanged(() => SBUPermissions);
            }
        }

        public TranslationLanguage SelectedLanguage
        {
            get
            {
                return TranslationFactory.Instance.TranslationSupport.CurrentLanguage;
            }

            // Switches the current language, refreshes reference data and device-selection texts
            // on a background task, persists the language code for this user, and then notifies
            // the view.
            set
            {
                TranslationFactory.Instance.TranslationSupport.CurrentLanguage = value;
                SetBusy();
                Task.Run(() =>
                {
                    ReferenceData.MarkForRefresh();
                    _parentViewModel.DeviceSelectionViewModel.RefreshLocalization();
                }).ContinueWith((task) => { SetIdle(); });

                // The null-conditional operator passes null as the code when no current language
                // is set.
                Utilities.UpdateUILanguage(_userName, TranslationFactory.Instance.TranslationSupport.CurrentLanguage?.Code);
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        public string ServerConnection { get; set; }

        public string ServiceProviders { get; set; }

        public IList<ServiceToolPathsViewModel> ServiceTools { get; set; }

        public ICommand ServiceToolSettingsCommand
        {
            get
            {
                return new DelegateCommand<ServiceToolPathsViewModel>(stp =>
                {
                    // Starts the selected tool with the Settings launch action; the zero and empty
                    // arguments are passed as they stand.
                    ServiceToolUtilities.StartServiceTool(stp.ServiceToolsName, 0, ServiceToolUtilities.ServiceToolLaunchActions.Settings, "", 0);
                });
            }
        }

        public ICommand SignatureCaptureCommand
        {
            get
            {
                // Opens the signature capture dialog and saves the result only when the dialog
                // returned image bytes, storing it under the current TechnicianID.
                return new DelegateCommand((stp) =>
                    {
                        var viewModel = new SignatureCaptureViewModel();
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.SignatureCapture, viewModel, _parentViewModel);
                        if (viewModel.SignatureImageBytes != null)
                        {
                            SignatureImage = viewModel.SignatureImageBytes;
                            Utilities.UpdateTechnicianSignature(TechnicianID, viewModel.SignatureImageBytes);
                        }
                    });
            }
        }

        public byte[] SignatureImage
        {
            get { return _signatureImage; }
            set
            {
                _signatureImage = value;
                RaisePropertyChanged(() => SignatureImage);
            }
        }

        public byte[] ServiceProviderLogo
        {
            get { return _serviceProviderLogo; }
            set
            {
                _serviceProviderLogo = value;
                RaisePropertyChanged(() => ServiceProviderLogo);
            }
        }

        public string SoftwareVersion { get; set; }

        public string TechnicianID { get; set; }

        public bool ShowDiagnosticToolButton { get; set; }

        public ICommand UpdateServiceToolCommand
        {
            get
            {
                return new AsyncCommand<ServiceToolPathsViewModel>(UpdateServiceToolAsync);
            }
        }

        public ICommand UpgradeDSMCommand
        {
            get
            {
                // Reads the available patch files again at run time instead of relying on
                // PatchAvailable, and does nothing until SetupUserSettings has set DSMStp.
                return new AsyncCommand(async () =>
                {
                    if (DSMStp != null)
                    {
                        var availablePatchFiles = PatchDeployment.GetAvailablePatchFiles(DSMStp);
                        if (availablePatchFiles != null && availablePatchFiles.Count > 0)
                        {
                            await _parentViewModel.ShowPatchPopupAsync(availablePatchFiles, false);
                        }
                    }
                });
            }
        }

        public ICommand ViewEULACommand
        {
            get
            {
                return new DelegateCommand<ServiceToolPathsViewModel>(stp =>
                {
                    // An empty stored accepted-EULA attribute means the user has not accepted a
                    // DSM EULA, so a message is shown instead of the dialog.
                    if (Utilities.GetUserAttribute(_userName, DSMUtilities.ServiceTools.DSM, "DSMAcceptedEULAVersion") == "")
                    {
                        WPFMessageManager.Instance.DisplayMessage(this, TranslationSupport.GetText("MSGBOX_NOTACCEPTED_EULA"));
                        return;
                    }
                    // Opens the DSM EULA with the third flag set to true, where the install
                    // command passes false.
                    var eulaViewModel = new EULAViewModel("default", DSMUtilities.ServiceTools.DSM, true);
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.EULA, eulaViewModel, _parentViewModel);
                });
            }
        }

        /// <summary>
        /// DSM's own service tool path, set by SetupUserSettings and null before that call.
        /// </summary>
        private ServiceToolPath DSMStp { get; set; }

        #endregion Properties
    }
}
