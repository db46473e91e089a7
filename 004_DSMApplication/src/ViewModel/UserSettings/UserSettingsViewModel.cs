/*
 * Backs the user settings screen. SetupUserSettings loads the named user's stored record and fills
 * the bound properties, then raises change notifications in one batch at the end, because most of
 * those properties are plain auto-properties whose setters raise none. The service tool list is
 * built by FilterServiceTools. The install, update and settings commands each act on the one
 * ServiceToolPathsViewModel the view passes in, and UpdateServiceTools rebuilds the list after a
 * change. Patch checks and UpgradeDSMCommand both go through PatchDeployment with the DSMStp path
 * cached during setup. Language, auto-connect and signature changes are written back per user
 * through Utilities, keyed by the user name stored at setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.ViewModels.SignatureCapture;
using DSMApplication.Localization;
using DSMApplication.Utility;
using DSMApplication.View;
using DSMApplication.ViewModel.ServiceIntervention;
using DSMServiceDocuments.EasyGen;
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
    /// <summary>
    /// Must receive a SetupUserSettings call before any member that reads or writes per-user data
    /// is used, since that call supplies the user name.
    /// </summary>
    public class UserSettingsViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Owner of this view model. It is used as the owner of dialogs and as the target for
        /// re-authentication, patch popups, tool patching and device-selection localization
        /// refresh.
        /// </summary>
        private readonly MainWindowViewModel _parentViewModel;
        /// <summary>
        /// Backing field for AutoConnection. Setup writes to it directly so that loading a value
        /// does not run the setter, which saves the value back.
        /// </summary>
        private bool _autoConnection;
        private string _divPermissions;
        private bool _fileDistributionAllowed;
        private string _languagePermissions;
        private string _moPermissions;
        private string _sbuPermissions;
        private byte[] _signatureImage;
        private byte[] _serviceProviderLogo;
        /// <summary>
        /// Key for every per-user read and write here. It is null until SetupUserSettings runs.
        /// </summary>
        private string _userName;

        public UserSettingsViewModel(MainWindowViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
        }

        /// <summary>
        /// When the user record exists, this fills every displayed field and caches DSMStp. When it
        /// is null, it resets only the technician id, providers, tool list, last connection,
        /// auto-connect and diagnostic button. The other fields keep whatever they held before.
        /// </summary>
        public void SetupUserSettings(string userName, ServiceToolPaths serviceToolpath)
        {
            _userName = userName;
            var userInfo = Utilities.GetUserInformation(userName);
            if (userInfo != null)
            {
                FileDistributionAllowed = userInfo.FileDistributionAllowed;
                TechnicianID = userInfo.TechnicianId;
                ShowDiagnosticToolButton = !userInfo.IsDirectTechnician;
                SAPID = userInfo.SapUserId;
                SAPType = userInfo.SapUserType;
                MOPermissions = userInfo.MO;
                LanguagePermissions = userInfo.Language;
                DivPermissions = userInfo.Div;
                SBUPermissions = userInfo.SBU;
                // Cleared first because the provider summary below is built by appending to this
                // string.
                ServiceProviders = "";
                ServiceTools = FilterServiceTools(serviceToolpath.GetServiceTools());
                // An empty stored array is turned into null, so the view has only one value
                // meaning there is no signature.
                SignatureImage = userInfo.SignatureImage == null || userInfo.SignatureImage.Length == 0 ? null : userInfo.SignatureImage;
                RaisePropertyChanged(() => SignatureImage);
                ServiceProviderLogo = userInfo.ServiceProviderLogo.IsNotEmpty() ? userInfo.ServiceProviderLogo : null;
                // Groups territories under their provider id. A repeated provider/territory pair
                // is added to the list twice.
                var servicePro = new Dictionary<string, List<string>>();
                if (userInfo.ServiceProviders != null)
                {
                    foreach (var sp in userInfo.ServiceProviders)
                    {
                        if (servicePro.ContainsKey(sp.ServiceProviderId))
                        {
                            servicePro[sp.ServiceProviderId].Add(sp.ServiceTerritory);
                        }
                        else
                        {
                            servicePro.Add(sp.ServiceProviderId, new List<string>() {sp.ServiceTerritory});
                        }
                    }
                }
                else
                {
                    // A missing provider list flags the loaded record as corrupted.
                    // ServiceProviders then stays an empty string.
                    userInfo.IsUserFileCorrupted = true;
                }

                // Builds text such as "A (T1, T2), B (T3)" for provider A with territories T1 and
                // T2 and provider B with T3. The territory text starts as " (", which has length
                // 2, so a length above 2 means a territory was already appended and a separator is
                // needed.
                foreach (var sp in servicePro.Keys)
                {
                    if (ServiceProviders.Length > 0)
                    {
                        ServiceProviders += ", ";
                    }

                    ServiceProviders += sp;
                    var territories = " (";
                    foreach (var te in servicePro[sp])
                    {
                        if (territories.Length > 2)
                        {
                            territories += ", ";
                        }

                        territories += te;
                    }

                    territories += ")";
                    ServiceProviders += territories;
                }

                // Both fields start as the client version. SoftwareVersion is then replaced by the
                // executing assembly's description attribute when that attribute is present.
                DSMVersion = ClientUtilities.Utilities.SoftwareVersion;
                SoftwareVersion = ClientUtilities.Utilities.SoftwareVersion;

                var atts = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (atts.Length != 0)
                {
                    SoftwareVersion = ((AssemblyDescriptionAttribute) atts[0]).Description;
                }

                var lastCon = userInfo.LastServerConnection;
                var authPeriod = Utilities.GetAuthenticationPeriod(userName);

                // DateTime.MinValue marks a record with no known connection, so the localized
                // "unknown" text is shown instead.
                LastServerConnection = lastCon != DateTime.MinValue ? lastCon.ToString() : TranslationSupport.GetText("USERSETTINGS_MESSAGE_UNKNOWN");
                ServerConnection = "Connected to " + Utilities.ConfigurationData.GetDsmServerWebServiceBaseAddress(Utilities.IsDirectUser());
                // The next connection is the last DSM authentication date plus authPeriod days.
                // With no recorded date it is counted from now, so a period of 30 with no date
                // gives the current time plus 30 days.
                NextConnection =
                    Utilities.GetLastAuthenticationDate(userName, DSMUtilities.ServiceTools.DSM)?.AddDays(authPeriod).ToString() ?? (DateTime.Now.AddDays(authPeriod)).ToString();

                // Assigned to the field rather than the property, so reading the stored flag does
                // not write it straight back.
                _autoConnection = Authentication.CheckConnectOnStartup(userName);

                // Cached so UpgradeDSMCommand can look for patches later.
                DSMStp = serviceToolpath.GetSTPByName(DSMUtilities.ServiceTools.DSM);
                var availablePatches = PatchDeployment.GetAvailablePatchFiles(DSMStp);
                // A null patch list and an empty one both mean no patch is offered.
                PatchAvailable = availablePatches != null && availablePatches.Count > 0;
                RaisePropertyChanged(() => PatchAvailable);
            }
            else
            {
                TechnicianID = "";
                ServiceProviders = "";
                ServiceTools?.Clear();
                LastServerConnection = TranslationSupport.GetText("USERSETTINGS_MESSAGE_UNKNOWN");
                _autoConnection = false;
                ShowDiagnosticToolButton = false;
            }

            // Sent in one batch for both branches, because these auto-properties do not notify on
            // their own.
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
        /// Has three outcomes. If the tool is not ready for patching, a message box explains why,
        /// adding the reason text when there is one. If the tool is ready and its launch file is
        /// free, patches are deployed and the list is refreshed. If the file is in use, an error
        /// box names the tool.
        /// </summary>
        public void UpdateServiceTool(ServiceToolPathsViewModel serviceToolPaths)
        {
            var updatedStp = serviceToolPaths.GetServiceToolPath();
            var updateMessage = updatedStp.Name.GetDescription();

            if (!PatchDeployment.IsServiceToolReadyForPatch(updatedStp))
            {
                var patchReason = PatchDeployment.GetServiceToolPathReason(updatedStp);
                if (!string.IsNullOrEmpty(patchReason))
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE1") + " " + patchReason, updateMessage);
                }
                else
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE2"), updateMessage);
                }
            }
            else
            {
                // Starts as true, so if the in-use check throws, the file is treated as in use and
                // no deployment is attempted.
                var isFileInUse = true;

                try
                {
                    isFileInUse = ProcessUtility.IsFileUsedByProcess(updatedStp.LaunchPath);
                }
                catch (Exception e)
                {
                    Logger.Error("Error while checking LunchPath " + updatedStp.LaunchPath, e);
                }

                if (!isFileInUse)
                {
                    SetBusy(TranslationFactory.Instance.TranslationSupport.GetText("TEXT_PATCHINPROGRESS"));
                    // DeployPatches returns an int code, which is used right away; SetIdle follows
                    // once the call has returned.
                    var ret = PatchDeployment.DeployPatches(updatedStp);
                    SetIdle();
                    string message;
                    // Maps the deploy code to a message. 1 gives the success text, -1 gives
                    // file-not-found, and -10, -2 and 0 all give the no-batch text. Any other code
                    // gives the unknown-code text with the number appended, so 5 yields that text
                    // followed by "5".
                    switch (ret)
                    {
                        case -10:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOBATCH");
                            break;

                        case -1:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_FILENOTFOUND");
                            break;

                        case -2:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOBATCH");
                            break;

                        case 1:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_SUCCESS");
                            break;

                        case 0:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOBATCH");
                            break;

                        default:
                            message = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_UNKNOWNCODE") + ret;
                            break;
                    }

                    WPFMessageManager.Instance.DisplayMessage(this, message, updateMessage);
                    // Forces a reload of the tool definitions so the list reflects the tool just
                    // patched.
                    UpdateServiceTools(true);
                }
                else
                {
                    MessageBox.Show(VALTEMEX.WPF.Core.DataModels.Helpers.GetDescription(updatedStp.Name) + " " + TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR"), updateMessage);
                }
            }
        }

        /// <summary>
        /// With forceServiceTollDefinitionUpdate false, the current definitions are only re-read
        /// and filtered. With true, they are updated first.
        /// </summary>
        public void UpdateServiceTools(bool forceServiceTollDefinitionUpdate)
        {
            SetBusy();
            if (forceServiceTollDefinitionUpdate)
            {
                ServiceToolPaths.Instance.UpdateServiceTools();
            }

            var serviceTools = ServiceToolPaths.Instance.GetServiceTools();
            // The list is set to null and announced before the new list is set and announced, so
            // bindings see two separate changes.
            ServiceTools = null;
            RaisePropertyChanged(() => ServiceTools);
            ServiceTools = FilterServiceTools(serviceTools);
            RaisePropertyChanged(() => ServiceTools);
            SetIdle();
        }

        /// <summary>
        /// Keeps only tools that are enabled and are not a tool manager, and wraps each one in a
        /// new view model. An empty source yields an empty list.
        /// </summary>
        private static IList<ServiceToolPathsViewModel> FilterServiceTools(IEnumerable<ServiceToolPath> serviceTools)
        {
            return serviceTools.Where(x => x.Enabled && !x.ToolManager).Select(x => new ServiceToolPathsViewModel(x)).ToList();
        }

        /// <summary>
        /// The setter saves the value as the user's "AutoConnect" attribute, as the bool's string
        /// form "True" or "False". It raises no change notification.
        /// </summary>
        public bool AutoConnection
        {
            get { return _autoConnection; }
            set
            {
                _autoConnection = value;
                Utilities.UpdateUserDrmAttribute(_userName, DSMUtilities.ServiceTools.DSM, "AutoConnect", _autoConnection.ToString());
            }
        }

        public IList<TranslationLanguage> AvailableLanguages => TranslationFactory.Instance.TranslationSupport.AvailableLanguages;

        /// <summary>
        /// Each read of the property creates a new command. A failure to start the tool is only
        /// logged, and the user is shown nothing.
        /// </summary>
        public ICommand DiagnosticToolCommand => new DelegateCommand(() =>
        {
            try
            {
                new Process
                {
                    StartInfo = {FileName = "TechnicianDashboardDiagnosticTool.exe"}
                }.Start();
            }
            catch (Exception e)
            {
                Logger.Error("Error running TechnicianDashboardDiagnosticTool", e);
            }
        });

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
            get { return _fileDistributionAllowed; }
            set
            {
                _fileDistributionAllowed = value;
                RaisePropertyChanged(() => FileDistributionAllowed);
            }
        }

        /// <summary>
        /// A tool whose name equals EasyGenStatic.ServiceToolName has its installation URL opened
        /// directly, with no EULA step. Any other tool must first have its EULA accepted in a
        /// dialog; after that the installer is downloaded and run. Every path that set busy reaches
        /// SetIdle, either directly or in the final callback.
        /// </summary>
        public ICommand InstallServiceToolCommand => new DelegateCommand<ServiceToolPathsViewModel>(stp =>
        {
            if (stp.Name == EasyGenStatic.ServiceToolName)
            {
                Process.Start($"{stp.InstallationURL}");
            }
            else
            {
                SetBusy();
                var eULAViewModel = new EULAViewModel("default", stp.ServiceToolsName, false);
                WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.EULA, eULAViewModel, _parentViewModel);
                if (eULAViewModel.AcceptEULA)
                {
                    var url = stp.InstallationURL;
                    if (url.Length > 0)
                    {
                        WPFMessageManager.Instance.DisplayMessage(this, stp.Name + " " + TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STINSTALLER_TEXT"),
                            "");
                        // The first callback shows the download percentage in the busy text. The
                        // second has the parent patch the tool. The third refreshes the list
                        // without forcing a definition update and then goes idle.
                        new ServiceToolUtilities().DownloadAndRunInstallationPackage(url,
                            status => SetBusy(TranslationFactory.Instance.TranslationSupport.GetText("STATUS_LBL_DOWNLOADFILE") + " " + status + "%"),
                            () => { _parentViewModel.PatchServiceTool(stp.GetServiceToolPath()); }, () =>
                            {
                                UpdateServiceTools(false);
                                SetIdle();
                            });
                    }
                    else
                    {
                        // An empty installation URL stops the install with an error that names the
                        // tool.
                        WPFMessageManager.Instance.DisplayMessage(this,
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STINSTALLERERROR_TEXT") + "'" + stp.Name + "'", "");
                        SetIdle();
                    }
                }
                else
                {
                    SetIdle();
                }
            }
        });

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

        public ICommand ReAuthenticateCommand => new DelegateCommand(() => _parentViewModel.ReAuthenticate());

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

        /// <summary>
        /// Sets the language first. A background task then marks reference data for refresh and
        /// relocalizes device selection. ContinueWith calls SetIdle once that task completes,
        /// whether or not it faulted. The language code is saved for the user without waiting for
        /// the task.
        /// </summary>
        public TranslationLanguage SelectedLanguage
        {
            get { return TranslationFactory.Instance.TranslationSupport.CurrentLanguage; }
            set
            {
                TranslationFactory.Instance.TranslationSupport.CurrentLanguage = value;

                SetBusy();
                Task.Run(() =>
                    {
                        ReferenceData.MarkForRefresh();
                        _parentViewModel.DeviceSelectionViewModel.RefreshLocalization();
                    })
                    .ContinueWith(task => SetIdle());
                // If CurrentLanguage is null, the code passed on is null.
                Utilities.UpdateUILanguage(_userName, TranslationFactory.Instance.TranslationSupport.CurrentLanguage?.Code);
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        public string ServerConnection { get; set; }

        public string ServiceProviders { get; set; }

        public IList<ServiceToolPathsViewModel> ServiceTools { get; set; }

        public ICommand ServiceToolSettingsCommand => new DelegateCommand<ServiceToolPathsViewModel>(stp =>
        {
            // Launches the tool in settings-only mode, with every other launch argument passed as
            // zero, an empty string or null.
            ServiceToolUtilities.StartServiceTool(stp.ServiceToolsName, 0, ServiceToolUtilities.ServiceToolLaunchActions.SettingsOnly, "", 0, null, null, null, null, null);
        });

        /// <summary>
        /// Only a non-null capture result replaces the displayed signature and saves it under
        /// TechnicianID. A null result leaves the current signature as it is.
        /// </summary>
        public ICommand SignatureCaptureCommand => new DelegateCommand(stp =>
        {
            var viewModel = new SignatureCaptureViewModel();
            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.SignatureCapture, viewModel, _parentViewModel);
            if (viewModel.SignatureImageBytes != null)
            {
                SignatureImage = viewModel.SignatureImageBytes;
                Utilities.UpdateTechnicianSignature(TechnicianID, viewModel.SignatureImageBytes);
            }
        });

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

        /// <summary>
        /// Wraps UpdateServiceTool, so this command runs the full readiness, in-use and deploy
        /// sequence for the tool it is given.
        /// </summary>
        public ICommand UpdateServiceToolCommand => new DelegateCommand<ServiceToolPathsViewModel>(UpdateServiceTool);

        /// <summary>
        /// Checks for patches again at execution time instead of relying on PatchAvailable. It does
        /// nothing until setup has cached DSMStp and at least one patch file exists.
        /// </summary>
        public ICommand UpgradeDSMCommand => new DelegateCommand(() =>
        {
            if (DSMStp != null)
            {
                var availablePatches = PatchDeployment.GetAvailablePatchFiles(DSMStp);
                if (availablePatches != null && availablePatches.Count > 0)
                {
                    _parentViewModel.ShowPatchPopup(availablePatches, false);
                }
            }
        });

        public ICommand ViewEULACommand => new DelegateCommand<ServiceToolPathsViewModel>(stp =>
        {
            // An empty DSMAcceptedEULAVersion attribute means no accepted version is on record, so
            // a message is shown instead of the dialog.
            var lastAcceptedVersion = DSMUtilities.Utilities.GetUserAttribute(_userName, DSMUtilities.ServiceTools.DSM, "DSMAcceptedEULAVersion");
            if (lastAcceptedVersion == "")
            {
                WPFMessageManager.Instance.DisplayMessage(this, TranslationSupport.GetText("MSGBOX_NOTACCEPTED_EULA"), "");
            }
            else
            {
                // Passes true as the third argument, unlike the install path, which passes false
                // and then reads AcceptEULA.
                var eULAViewModel = new EULAViewModel("default", DSMUtilities.ServiceTools.DSM, true);
                WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.EULA, eULAViewModel, _parentViewModel);
            }
        });

        /// <summary>
        /// Set only when SetupUserSettings finds a user record. It stays null otherwise.
        /// </summary>
        private ServiceToolPath DSMStp { get; set; }
    }
}
