/*
 * Runs the main window's view model for the desktop client. It builds the tab view models and
 * keeps background work going on System.Threading.Timer instances: a connection check every two
 * minutes, a main sync every thirty minutes while online, a file-distribution sync every six hours
 * once a main sync has completed, data removal every two hours for IsSapEnabled users, and patch
 * checks every hour or every ten minutes. Timer work is mostly marshalled onto the WPF dispatcher.
 * The constructor chooses a sync controller and subscribes to events, then Initialize must be
 * called to check local SQL, authenticate, build the tabs and start the connection. Report
 * sessions raised by the static EasyGenService are accepted one at a time, polled every second
 * until terminated, and on completion saved and queued as service documents.
 */
using AsyncAwaitBestPractices.MVVM;
using BELDAVIK.Core;
using BELDAVIK.Customers.Legacy.Features;
using BELDAVIK.Devices.Features.List;
using BELDAVIK.EVNOVIK.Features.IBaseRemoval;
using BELDAVIK.EVNOVIK.Features.IBaseSearch;
using BELDAVIK.WPF.Core;
using DSMApplication.Custom;
using DSMApplication.Service;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Utility;
using DSMApplication.Utility.BrowserControl;
using DSMApplication.ViewModel.FileDistribution;
using DSMApplication.ViewModel.MyWorkTab;
using DSMApplication.ViewModel.UserSettings;
using DSMServiceDocuments;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration.V2.Impl;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators;
using DSMServiceDocuments.EasyGen;
using DSMServiceDocuments.View;
using DSMServiceDocuments.ViewModel;
using DSMSync;
using DSMSync.Events;
using DSMSync.Utilities;
using DSMUtilities;
using DSMUtilities.Localization;
using DSMUtilities.Patching;
using DSMUtilities.ServiceTool;
using Hardcodet.Wpf.TaskbarNotification;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Reporting.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Windows.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using EventManager = BELDAVIK.Core.EventManager;
using SyncFile = DSMSync.Entities.File;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace DSMApplication.ViewModel
{
    public class MainWindowViewModel : DSMBaseViewModel, IDisposable
    {
        /// <summary>
        /// DashboardDocument uses WelcomePage when no user information is available, and
        /// WelcomePageIndirect or WelcomePageDirect depending on IsDistributor. Each name is looked
        /// for under the DSM service tool directory first, then as a bare relative name.
        /// </summary>
        private const string WelcomePage = "DSMContent.htm";
        private const string WelcomePageIndirect = "DSMContent-indirect.htm";
        private const string WelcomePageDirect = "DSMContent-direct.htm";

        /// <summary>
        /// Resolved in InitializeDataRemoval before its timer is created, so StartDataRemoval can
        /// rely on it. It stays null for users who are not IsSapEnabled, because
        /// InitializeDataRemoval only runs for them.
        /// </summary>
        private IIBaseRemovalService _iBaseRemovalService;
        /// <summary>
        /// Resolved on the first UpdateSapDependentUiItems call and cached for later calls.
        /// </summary>
        private IIBaseSearchModelService _baseSearchModelFactory;
        /// <summary>
        /// Backing field of SelectedTabIndex. Icon_BalloonTipClicked writes it directly, which
        /// skips the setter's UserSettings refresh, and raises the change notification itself.
        /// </summary>
        private int _selectedTabIndex;
        private bool _initializationCompleted;

        /// <summary>
        /// Lazy defers ServiceAccess.GetCurrentArmService until the first patch, connection or
        /// activity-log call needs it. Because the field is static, every instance shares one
        /// client, and Lazy's default thread-safe mode creates it only once even when timer threads
        /// race.
        /// </summary>
        private static readonly Lazy<ICurrentArmService> ArmClientItem =
            new Lazy<ICurrentArmService>(ServiceAccess.GetCurrentArmService);

        private static ICurrentArmService ArmClient
        {
            get { return ArmClientItem.Value; }
        }

        /// <summary>
        /// Resolved once, when the type is first used, so the service locator must already be
        /// configured by then. The service is shared by all instances, which is why handlers are
        /// detached in Dispose and detached before they are re-added in ReAttachEasyGenEvents.
        /// </summary>
        private static readonly IEasyGenService EasyGenService =
            ServiceLocator.Current.GetInstance<IEasyGenService>();

        /// <summary>
        /// Cached so that GarbageCollect returns the same command object on every read.
        /// </summary>
        private ICommand _garbageCollect;
        /// <summary>
        /// Last tab index handled by RefreshViewModelCommand. It starts at 0, so the first
        /// Dashboard selection does not reload anything. EasyGenTerminateBtnVerticalAlignment also
        /// reads it.
        /// </summary>
        private int _currentIndex;
        private string _statusMessage;
        private bool _connected;
        private bool _authenticated;
        private bool _isEasyGenConnectionActive;
        /// <summary>
        /// Created by CheckConnection when the connection comes back, and disposed when the
        /// connection drops or is switched off.
        /// </summary>
        private Timer _syncTimer;
        /// <summary>
        /// 1,800,000 ms, which is 30 minutes between main sync runs.
        /// </summary>
        private const int SyncInterval = 1800000;
        /// <summary>
        /// Created on the first SyncCompleted event and disposed only by
        /// StartStopConnection(false). The next completed sync after that creates it again.
        /// </summary>
        private Timer _fileDistributionSyncTimer;
        private const int FileDistributionSyncInterval = 21600000; // 6 hours
        /// <summary>
        /// 120,000 ms, which is 2 minutes between connection checks. CheckSqlConnection also uses
        /// it as its total retry budget in 5-second steps.
        /// </summary>
        private const int ConnectionInterval = 120000;
        private Timer _connectionTimer;
        /// <summary>
        /// Static, so the re-entry guard in CheckConnection is shared by all instances. Timer ticks
        /// are queued to the thread pool, so without it a slow check could overlap the next tick.
        /// </summary>
        private static bool _checkingConnection;
        private Timer _evnovikDataRemovalTimer;
        /// <summary>
        /// 7,200,000 ms, which is 2 hours between unused-data removal runs.
        /// </summary>
        private const int DataRemovalInterval = 7200000;

        /// <summary>
        /// Rebuilt on every read, with new wrapper view models each time. The list keeps tools that
        /// are set up, enabled, not the tool manager and standalone. UpdateUserSettingsServiceTools
        /// raises the change notification so bindings read it again.
        /// </summary>
        public IList<ServiceToolPathsViewModel> ServiceToolsCollection
        {
            get
            {
                return ServiceToolPaths.Instance
                    .GetServiceTools()
                    .Where(x => x.Setup && x.Enabled && !x.ToolManager && x.IsStandalone)
                    .Select(x => new ServiceToolPathsViewModel(x)).ToList();
            }
        }

        /// <summary>
        /// The standard interval is the default for both patch timers. StartPatchCheckAsync
        /// switches to the forced interval when a patch is auto-apply or its notification is more
        /// than NotificationDatePeriod old.
        /// </summary>
        private const int standardPatchInterval = 3600000; // 3,600,000 ms => 1 hour
        private const int forcePatchInterval = 600000; // 600,000 ms => 10 minutes

        private Timer _patchTimer;
        private Timer _toolPatchTimer;
        /// <summary>
        /// Serialises the writes to ServiceAccess.ConnectionLost made by CheckConnection on pool
        /// threads and by StartStopConnection.
        /// </summary>
        private readonly object _boolLock = new object();
        /// <summary>
        /// Lazy, so the browser control is resolved only when the first navigation is handled.
        /// </summary>
        private readonly Lazy<IBrowserControl> _browserControl = new Lazy<IBrowserControl>(() => ServiceLocator.Current.GetInstance<IBrowserControl>());
        /// <summary>
        /// Translated once at construction. The pair is reused for the tray balloon and as the
        /// caption of the auto-apply patch box.
        /// </summary>
        private readonly string _patchNotifTitle = TranslationFactory.Instance.TranslationSupport.GetText("MSG_NEW_PATCH_CAPTION");
        private readonly string _patchNotifText = TranslationFactory.Instance.TranslationSupport.GetText("MSG_NEW_PATCH");

        /// <summary>
        /// NotificationDatePeriod is the grace period after a patch notification before the patch
        /// is forced. PatchDatePeriod is the age of PatchDate after which EvaluatePatches marks a
        /// patch auto-apply.
        /// </summary>
        private static readonly TimeSpan NotificationDatePeriod = TimeSpan.FromDays(7);
        private static readonly TimeSpan PatchDatePeriod = TimeSpan.FromDays(14);

        /// <summary>
        /// Reused for the auto-apply prompt in ShowPatchPopupAsync, where any non-zero result from
        /// Show is taken as consent to upgrade.
        /// </summary>
        private SingleMessageBox patchMessageBox = new SingleMessageBox();

        /// <summary>
        /// The values are the tab positions in the main window. RefreshViewModelCommand switches on
        /// the raw integers 0 to 6, and Device (3) and Sync (7) have no refresh case there.
        /// </summary>
        public enum MainWindowTabIndexes
        {
            Dashboard = 0,
            MyWork = 1,
            Customer = 2,
            Device = 3,
            FileViewer = 4,
            ServiceLibrary = 5,
            UserSettings = 6,
            Sync = 7
        }

        private SyncMonitorViewModel _syncMonitorViewModel;

        /// <summary>
        /// Only wires up sync and events. The tabs, the connection and authentication wait for
        /// Initialize. The result of the first GetUserInformation call is discarded, and
        /// IsSapEnabled reads user information again for SetSyncController.
        /// </summary>
        public MainWindowViewModel()
        {
            Utilities.GetUserInformation(UserName);
            SetSyncController(IsSapEnabled);

            EventManager.Current.StartSync += StartSync;
            EventManager.Current.DownloadFile += DownloadFile;
            EventManager.Current.ShowCustomerDevices += ShowCustomerDevices;
            // Runs the two checks one after the other because they share _isPatchChecking. Started
            // together, the second would see the flag set and return at once.
            EventManager.Current.PatchFileProcessComplete += async () =>
            {
                await StartPatchCheckAsync();
                await StartToolPatchCheckAsync();
            };

            // Detaches before attaching, so the shared static service never holds the same handler
            // twice.
            ReAttachEasyGenEvents();
        }

        /// <summary>
        /// Cancels every close request and toggles visibility instead, so closing the window hides
        /// it to the tray and the application keeps running. RunDsmPatcher's Shutdown call is one
        /// way this class ends the application.
        /// </summary>
        internal void View_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            UpdateWindowVisibility();
        }

        /// <summary>
        /// Shows sync-monitor and file-distribution notifications as a tray balloon with an empty
        /// title.
        /// </summary>
        private void SyncMonitorViewModel_TaskbarNotificationEvent(object sender, BaseEventArgs e)
        {
            ShowTaskbarBalloonTip("", e.Message);
        }

        /// <summary>
        /// Switches to the ServiceLibrary tab (index 5) through the field, so the setter's
        /// UserSettings logic is skipped. ShowTaskbarBalloonTip subscribes this handler again for
        /// each balloon, so it unsubscribes itself to handle one click. The file-distribution
        /// reload is started without being awaited.
        /// </summary>
        private void Icon_BalloonTipClicked(object sender, EventArgs e)
        {
            _selectedTabIndex = (int)MainWindowTabIndexes.ServiceLibrary;
            if (sender is TaskbarIcon)
                (sender as TaskbarIcon).TrayBalloonTipClicked -= Icon_BalloonTipClicked;
            RaisePropertyChanged(() => SelectedTabIndex);
            FileDistributionViewModel.LoadFileDistributionDataAsync();
        }

        /// <summary>
        /// The timer is created only once: the first tick comes after 2 hours and then every 2
        /// hours. A separate run is queued on the dispatcher right away. Each tick blocks its timer
        /// thread in Dispatcher.Invoke until the removal finishes.
        /// </summary>
        private void InitializeDataRemoval()
        {
            _iBaseRemovalService = ServiceLocator.Current.GetInstance<IIBaseRemovalService>();
            if (_evnovikDataRemovalTimer == null)
            {
                _evnovikDataRemovalTimer = new Timer(
                    o => Application.Current.Dispatcher.Invoke(StartDataRemoval), null, DataRemovalInterval,
                    DataRemovalInterval);
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(StartDataRemoval));
        }

        /// <summary>
        /// RemoveUnusedData runs on the UI thread; when already on it, Dispatcher.Invoke runs the
        /// call inline. The device list is refreshed afterwards, and only once the user is
        /// authenticated, because DeviceSelectionViewModel is null until then.
        /// </summary>
        private void StartDataRemoval()
        {
            Logger.Info("Starting unused evnovik data removal");
            Application.Current.Dispatcher.Invoke(() => _iBaseRemovalService.RemoveUnusedData());

            
            if (DeviceSelectionViewModel != null)
                DeviceSelectionViewModel.RefreshDevices();
        }

        /// <summary>
        /// The order matters. FileDistributionViewModel must exist before StartStopConnection,
        /// because the connection timer fires at once on a pool thread and CheckConnection writes
        /// FileDistributionViewModel.Connected. If InitialStartupWork throws, for example when SQL
        /// is unreachable, the rest is skipped and InitializationCompleted stays false.
        /// </summary>
        public void Initialize()
        {
            FileDistributionViewModel = new FileDistributionViewModel(FileDistributionController.Current);
            FileDistributionViewModel.SyncProcessCompletedEvent += SyncMonitorViewModelSyncProcessCompletedEvent;
            FileDistributionViewModel.TaskbarNotificationEvent += SyncMonitorViewModel_TaskbarNotificationEvent;

            // When the startup check says to connect, StartStopConnection(true) writes an activity
            // log entry first, and a failure there propagates out of Initialize before the timer
            // exists.
            StartStopConnection(Authentication.CheckConnectOnStartup(UserName));

            InitialStartupWork();

            MessagePolling.StartLookingForRequestMessages();

            MyWorkTabViewModel = new MyWorkTabViewModel(IsSapEnabled, this);
            UserSettingsViewModel = new UserSettingsViewModel(this);
            UserSettingsViewModel.SetupUserSettings(UserName, ServiceToolPaths.Instance);
            FileViewerTabViewModel = new FileViewerTabViewModel(ServiceToolPaths.Instance);
            CustomerTabViewModel = new CustomerTabViewModel();

            // The IoC container is set up only when user information exists, and its mode comes
            // from IsDirectUser. Dispose calls StopServices to match StartUpServices.
            if (Utilities.GetUserInformation(UserName) != null)
            {
                IocContainer.InitializeContainer(Utilities.IsDirectUser(UserName));
                IocContainer.StartUpServices();

                if (IsSapEnabled)
                {
                    InitializeDataRemoval();
                }
            }

            // Keeps an AuthenticationViewModel that is already set, such as one created by
            // ReAuthenticate during the past-due prompt in InitialStartupWork.
            if (AuthenticationViewModel == null)
            {
                AuthenticationViewModel = new AuthenticationViewModel(UserName, false, this);
            }

            // Authenticated was decided by InitialStartupWork above. When it is false,
            // SetAuthenticated creates the device view model later.
            if (Authenticated)
            {
                DeviceSelectionViewModel = new DeviceSelectionViewModel(true);
                RaisePropertyChanged(() => DeviceSelectionViewModel);
            }

            // Reached only when no step above threw, so bindings on InitializationCompleted see a
            // fully built set of tabs.
            InitializationCompleted = true;
        }

        /// <summary>
        /// Turns a completed report into a saved service document. It validates the response, picks
        /// the document definition, saves files and the queue entry, confirms the PDF exists, and
        /// shows the success dialog through BeginInvoke on the UI dispatcher. The finally block
        /// calls SetIdle on every path, and exceptions thrown here still reach the caller of the
        /// event afterwards.
        /// </summary>
        private void OnEasyGenReportCompleted(object sender, ReportCompletedEventArgs e)
        {
            try
            {
                if ((e == null) || (e.EasyGenReportResponse == null))
                {
                    Logger.Error("EasyGen report response is null");
                    throw new Exception("Couldn't generate EasyGen report");
                }

                MasterConfiguration areports = ServiceDocumentConfigMgr.MasterConfiguration;
                EasyGenReportResponse response = e.EasyGenReportResponse;
                // The configuration indexer yields null for unknown report types. In that case a
                // new ServiceDocument is built from the type and title carried by the event.
                ServiceDocument document = areports[e.ReportType] ?? new ServiceDocument()
                {
                    Name = e.ReportType,
                    Title = e.ReportTitle
                };
                string easyGenPdfPath;

                ProcessEasyGenResponse(response, document, out easyGenPdfPath);

                // A missing path or a file not on disk are treated the same way: both log and
                // throw, so no success dialog is shown.
                if (string.IsNullOrEmpty(easyGenPdfPath) || !File.Exists(easyGenPdfPath))
                {
                    Logger.Error("Could not generate EasyGen report");
                    throw new Exception("Could not generate EasyGen report");
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ReportCreationSuccessful,
                        new ReportCreationSuccessfulViewModel() { ReportPDFFilePath = easyGenPdfPath }, this)));
            }
            finally
            {
                SetIdle();
            }
        }

        /// <summary>
        /// Saves the report files, then builds and stores a service document queue entry. The entry
        /// is created through a process proxy and filled with the primary device found by customer
        /// id and any serial number, the provider number, the service tool found by its
        /// description, and the response language. Finally a document-created service event is
        /// raised for the entry's devices.
        /// </summary>
        private static void ProcessEasyGenResponse(EasyGenReportResponse response, ServiceDocument document,
            out string pdfPath)
        {
            string dataFilePath = string.Empty;
            string originalDataFilePath = string.Empty;

            //save new report data
            EasyGenHelper.SaveEasyGenFiles(response, document, out pdfPath, out dataFilePath, out originalDataFilePath);

            //save data to service document queue
            IServiceDocumentQueue serviceDocumentQueue =
                Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>()
                    .Call(x => x.InitializeServiceDocumentQueue());
            // Device lookup matches the customer id together with any of the device's serial
            // numbers from the response.
            serviceDocumentQueue.PrimaryDevice =
                Proxy.Current.Factory.CreateProxy<IDeviceProcess>()
                    .Call(x => x.GetDeviceByCustomerAndAnySerialNumber(response.CustomerId,
                        response.PrimaryDeviceSerialnumber));
            serviceDocumentQueue.ServiceProviderNumber = response.ServiceProviderId;

            serviceDocumentQueue.ServiceTool = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>().Call(x =>
                x.GetServiceToolByName(ServiceTools.EasyGen.GetDescription()));

            SaveServiceDocumentQueueRequest saveServiceDocumentQueueRequest = new SaveServiceDocumentQueueRequest()
            {
                DocumentId = response.ReportId,
                PdfPath = pdfPath,
                DataFilePath = dataFilePath,
                DocumentType = document.Name,
                OriginalDataFilePath = originalDataFilePath,
                OriginalServiceDocument = serviceDocumentQueue
            };

            // Set after the request is built, but the request holds the same interface reference
            // to the queue object, so AlternateId is still part of what is saved.
            serviceDocumentQueue.AlternateId = response.Language;

            ServiceLocator.Current.GetInstance<IServiceDocumentQueueWriter>()
                .SaveServiceDocumentQueue(saveServiceDocumentQueueRequest);
            IServiceEventsManager serviceEvent = ServiceLocator.Current.GetInstance<IServiceEventsManager>();
            // The event's device list is the secondary devices followed by the primary device,
            // which is appended last.
            serviceEvent.CreateDocumentCreatedServiceEvent(new DocumentCreatedServiceEventData
            {
                DocumentId = saveServiceDocumentQueueRequest.DocumentId,
                ServiceDocumentTitle = document.Title,
                Devices = serviceDocumentQueue.SecondaryDevices.Concat(new[] { serviceDocumentQueue.PrimaryDevice })
            });
        }

        /// <summary>
        /// Chooses the message by whether a keep-alive was ever received: once a keep-alive
        /// arrived, the session counts as terminated, and otherwise as a failed connection. The
        /// report is then disposed, the message shown and the busy state cleared.
        /// </summary>
        private void OnEasyGenReportTerminated(object sender, ReportTerminatedEventArgs e)
        {
            string messageText = e.EasyGenReportSession.KeepAliveReceived
                ? "EASYGEN_SESSION_TERMINATED"
                : "EASYGEN_CONNECTION_FAILED";

            EasyGenService.DisposeReport(e.EasyGenReportSession.ReportId);
            WPFMessageManager.Instance.DisplayMessage(this, TranslationSupport.GetText(messageText), "");
            SetIdle();
        }

        /// <summary>
        /// Allows one session at a time. It rejects a new session while one is active or while the
        /// dashboard is busy. Otherwise it accepts the session and starts polling without awaiting,
        /// so any fault from polling is only logged through ContinueWith.
        /// </summary>
        private void OnEasyGenReportCreated(object sender, ReportCreatedEventArgs e)
        {
            if (IsEasyGenConnectionActive)
            {
                e.OnFailure("Another EasyGen session in progress");
            }
            else if (Busy)
            {
                e.OnFailure("Failed to create EasyGen session. Techician Dashboard is busy");
            }
            else
            {
                e.OnSucces(e.Session);
                // PollForEasyGenResponseAsync sets Busy and IsEasyGenConnectionActive before its
                // first await, so both are already set when this handler returns and a later
                // ReportCreated is rejected.
                PollForEasyGenResponseAsync(e.Session).ContinueWith(t =>
                {
                    if (t.IsFaulted)
                        Logger.Error("EasyGen.", t.Exception);
                });
            }
        }

        /// <summary>
        /// Marks the dashboard busy and the session active, launches the service tool unless this
        /// is a reconnection, then polls once a second until the session reports it is terminated.
        /// The finally block disposes the report, clears Busy and clears the active flag, including
        /// when the launch fails and throws.
        /// </summary>
        private async Task PollForEasyGenResponseAsync(EasyGenReportSession session)
        {
            SetBusy();
            IsEasyGenConnectionActive = true;
            string reportId = session.ReportId;
            try
            {
                ServiceTools serviceTool = ServiceTools.EasyGen;
                ServiceToolUtilities.ServiceToolLaunchActions launchAction =
                    ServiceToolUtilities.ServiceToolLaunchActions.New;
                // The || short-circuits, so StartServiceTool is never called for a reconnection.
                // The -1 and null arguments are passed through unchanged.
                if (
                    !(session.IsReconnection
                      || ServiceToolUtilities.StartServiceTool(serviceTool, -1, launchAction, reportId, -1, null, null,
                          null, null)))
                {
                    throw new Exception("Could not start EasyGen service tool");
                }

                // The check at the top also covers a session that was already terminated before
                // the first poll, so PollResponse is not called for it.
                do
                {
                    if (session.IsTerminated)
                        break;

                    EasyGenService.PollResponse(reportId);

                    // ConfigureAwait(false) resumes on a pool thread, so later polls and the
                    // finally block, including the IsEasyGenConnectionActive change notification,
                    // run off the UI thread.
                    await Task.Delay(1000).ConfigureAwait(false);
                } while (!session.IsTerminated);
            }
            finally
            {
                EasyGenService.DisposeReport(reportId);
                SetIdle();
                IsEasyGenConnectionActive = false;
            }
        }

        /// <summary>
        /// Does nothing before authentication, when DeviceSelectionViewModel is null. The filter is
        /// reset first, so only the location number applies. The tab switch goes through the
        /// property setter, which raises the change.
        /// </summary>
        private void ShowCustomerDevices(string customerLocationNumber)
        {
            if (DeviceSelectionViewModel != null)
            {
                DeviceSelectionViewModel.Filter.Reset();
                DeviceSelectionViewModel.Filter.CustomerLocationNumber = customerLocationNumber;
                SelectedTabIndex = (int)MainWindowTabIndexes.Device;
            }
        }

        /// <summary>
        /// Builds an on-demand download entry for one file and starts a sync. The service tool enum
        /// is looked up from its description text. Raising StartSync also reaches this class's own
        /// StartSync handler, which syncs only when authenticated and connected.
        /// </summary>
        private void DownloadFile(string serviceToolName, string localDirectory, string serverPath)
        {
            var file = new SyncFile();
            file.ServiceTool = serviceToolName.GetValueFromDescription<ServiceTools>();
            file.LocalPath = localDirectory;
            // Joins share site, tool name and server path. For example, "\\share", "X" and
            // "a\b.pdf" give "\\share\X\a\b.pdf". If serverPath is rooted, Path.Combine returns
            // serverPath alone.
            file.FullServerPath = Path.Combine(Path.Combine(Utilities.ConfigurationData.FileShareSite, serviceToolName),
                serverPath);
            file.OnDemand = true;
            file.DownloadFile = true;
            file.SequenceNumber = 0;
            Logger.Info("Downloading file: " + serverPath + " from " + localDirectory);

            DsmTransferUtilities.DownloadSpecificFile(file);
            EventManager.Current.RaiseStartSync();
        }

        /// <summary>
        /// Disposes the two patch timers and detaches the handlers on the shared event manager and
        /// report service, so the static service no longer calls back into this instance. The
        /// connection, sync and file-distribution timers are disposed by
        /// StartStopConnection(false), not here.
        /// </summary>
        public void Dispose()
        {
            _toolPatchTimer?.Dispose();
            _patchTimer?.Dispose();
            EventManager.Current.StartSync -= StartSync;
            DetachEasyGenEvents();
            IocContainer.StopServices();
        }

        /// <summary>
        /// Entering the UserSettings tab (6) refreshes the service tool lists before the change is
        /// raised.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                if (_selectedTabIndex == (int)MainWindowTabIndexes.UserSettings)
                {
                    UpdateUserSettingsServiceTools();
                }

                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }

        public bool InitializationCompleted
        {
            get { return _initializationCompleted; }
            set
            {
                _initializationCompleted = value;
                RaisePropertyChanged(() => InitializationCompleted);
            }
        }

        /// <summary>
        /// Collects, waits for finalizers to run, and collects again, so objects released by those
        /// finalizers are reclaimed in the second pass.
        /// </summary>
        public ICommand GarbageCollect
        {
            get
            {
                return _garbageCollect ?? (_garbageCollect = new DelegateCommand(() =>
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }));
            }
        }

        public TaskbarIcon Icon { get; set; }

        /// <summary>
        /// The view passes its TaskbarIcon as the command parameter. Until this runs, Icon is null
        /// and ShowTaskbarBalloonTip shows nothing. A non-null parameter of any other type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public ICommand LoadIconCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (obj != null)
                        Icon = (TaskbarIcon)obj;
                });
            }
        }

        public ICommand ToggleConnectionCommand
        {
            get { return new DelegateCommand(() => StartStopConnection(!ConnectionEnabled)); }
        }

        public ICommand ShowWindowCommand
        {
            get { return new DelegateCommand(UpdateWindowVisibility); }
        }

        /// <summary>
        /// The parameter is the tab index being shown. Selecting the tab last handled again does
        /// nothing. Otherwise the matching tab is reloaded and _currentIndex updated. For example,
        /// going from 0 to 2 loads customers and stores 2, while indexes 3 and 7 only store the
        /// index.
        /// </summary>
        public ICommand RefreshViewModelCommand
        {
            get
            {
                return new DelegateCommand<int>(index =>
                {
                    // Comparing with _currentIndex keeps repeated selection notifications for the
                    // same tab from reloading its data.
                    if (index != _currentIndex)
                    {
                        switch (index)
                        {
                            case 0:
                                RaisePropertyChanged(() => DashboardDocument);
                                break;
                            case 1:
                                MyWorkTabViewModel.RefreshDocumentsList.Execute(null);
                                break;
                            case 2:
                                CustomerTabViewModel.LoadFastCustomers(null);
                                break;
                            case 4:
                                FileViewerTabViewModel.UpdateFolderList();
                                break;
                            case 5:
                                FileDistributionViewModel.BroughtIntoView();
                                break;
                            case 6:
                                UserSettingsViewModel.SetupUserSettings(UserName, ServiceToolPaths.Instance);
                                break;
                        }

                        _currentIndex = index;
                        RaisePropertyChanged(() => EasyGenTerminateBtnVerticalAlignment);
                    }
                });
            }
        }

        /// <summary>
        /// Expression-bodied, so each read creates a new command instance, as the other command
        /// getters here do except GarbageCollect.
        /// </summary>
        public ICommand LaunchServiceToolCommand => new AsyncCommand<ServiceToolPathsViewModel>(LaunchServiceToolAsync);
        public ICommand WebBrowserNavigatingCommand => new DelegateCommand<NavigatingCancelEventArgs>(OnWebBrowserNavigating);

        public ICommand AbortEasyGenSessionCommand
        {
            get { return new DelegateCommand(AbortEasyGenSession); }
        }

        /// <summary>
        /// Reads _currentIndex rather than SelectedTabIndex, so the value follows
        /// RefreshViewModelCommand. That command raises the change after each tab switch: Top on
        /// the Dashboard and Center on every other tab.
        /// </summary>
        public VerticalAlignment EasyGenTerminateBtnVerticalAlignment
        {
            get
            {
                return _currentIndex != (int)MainWindowTabIndexes.Dashboard ? VerticalAlignment.Center : VerticalAlignment.Top;
            }
        }

        /// <summary>
        /// Does nothing when the service lists no reports or no session is active. Otherwise it
        /// disposes each listed report. SetIdle runs at most once, because Busy is false after the
        /// first call.
        /// </summary>
        private void AbortEasyGenSession()
        {
            List<string> reportList = EasyGenService.GetReportList();

            if (reportList.Count == 0 || !IsEasyGenConnectionActive)
                return;

            foreach (var reportId in reportList)
            {
                EasyGenService.DisposeReport(reportId);
                if (Busy)
                    SetIdle();
            }
        }

        public bool Connected
        {
            get { return _connected; }
            set
            {
                _connected = value;
                RaisePropertyChanged(() => Connected);
            }
        }

        /// <summary>
        /// Recomputed on every read. It picks the page name and tries the DSM tool directory first,
        /// then the bare name, which FileInfo resolves against the current working directory. If
        /// neither exists it returns an empty string. Raising the DashboardDocument change
        /// therefore re-resolves the page.
        /// </summary>
        public string DashboardDocument
        {
            get
            {
                string documentPath;
                string serviceToolCommonDir = Utilities.GetServiceToolDirectory(ServiceTools.DSM);
                string url;
                UserInformation userInformation = Utilities.GetUserInformation();
                if (userInformation == null)
                {
                    url = WelcomePage;
                    documentPath = Path.Combine(serviceToolCommonDir, url);
                    if (!new FileInfo(documentPath).Exists)
                    {
                        documentPath = url;
                        if (!new FileInfo(documentPath).Exists)
                        {
                            documentPath = string.Empty;
                        }
                    }
                }
                else
                {
                    // For a distributor, "DSMContent-indirect.htm" is tried in the tool directory,
                    // then in the working directory, and the bare name is returned if only the
                    // second exists.
                    url = userInformation.IsDistributor ? WelcomePageIndirect : WelcomePageDirect;
                    documentPath = Path.Combine(serviceToolCommonDir, url);
                    if (!new FileInfo(documentPath).Exists)
                    {
                        documentPath = url;
                        if (!new FileInfo(documentPath).Exists)
                        {
                            documentPath = string.Empty;
                        }
                    }
                }

                return documentPath;
            }
        }

        /// <summary>
        /// Set only once the user is authenticated, in Initialize or SetAuthenticated.
        /// </summary>
        public DeviceSelectionViewModel DeviceSelectionViewModel { get; private set; }
        public MyWorkTabViewModel MyWorkTabViewModel { get; private set; }
        public UserSettingsViewModel UserSettingsViewModel { get; private set; }

        /// <summary>
        /// Replaced by SetSyncController. The setter raises the change so bindings move to the new
        /// instance.
        /// </summary>
        public SyncMonitorViewModel SyncMonitorViewModel
        {
            get { return _syncMonitorViewModel; }
            private set
            {
                _syncMonitorViewModel = value;
                RaisePropertyChanged(() => SyncMonitorViewModel);
            }
        }

        public CustomerTabViewModel CustomerTabViewModel { get; private set; }
        public FileViewerTabViewModel FileViewerTabViewModel { get; private set; }
        public FileDistributionViewModel FileDistributionViewModel { get; private set; }
        public AuthenticationViewModel AuthenticationViewModel { get; private set; }
        public bool DebugMode { get { return App.DebugMode; } }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                _statusMessage = value;
                RaisePropertyChanged(() => StatusMessage);
            }
        }


        /// <summary>
        /// Read from configuration on every access rather than cached.
        /// </summary>
        public static string UserName
        {
            get { return Utilities.ConfigurationData.UserName; }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the configured application name.
        /// </summary>
        public bool FTMode
        {
            get { return Utilities.ConfigurationData.ApplicationName == "DSMFT"; }
        }

        /// <summary>
        /// True for either user type. CustomerTabViewModel gets this combined flag, while
        /// MyWorkTabViewModel gets IsSapEnabled alone.
        /// </summary>
        public bool IsSap
        {
            get { return IsSapEnabled || IsSapPrep; }
        }

        /// <summary>
        /// Reads user information again on each access. It is false when none exists, and the type
        /// text is compared without regard to case.
        /// </summary>
        public bool IsSapEnabled
        {
            get
            {
                var user = Utilities.GetUserInformation();
                return user != null && user.SapUserType.Equals("SAP Enabled", StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool IsSapPrep
        {
            get
            {
                UserInformation user = Utilities.GetUserInformation();
                return user != null && user.SapUserType.Equals("SAP Preparation", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// An auto-property with no notification of its own. StartStopConnection raises its change
        /// after switching it.
        /// </summary>
        public bool ConnectionEnabled { get; set; }

        public bool Authenticated
        {
            get { return _authenticated; }
            private set
            {
                _authenticated = value;
                RaisePropertyChanged(() => Authenticated);
            }
        }

        public bool IsEasyGenConnectionActive
        {
            get { return _isEasyGenConnectionActive; }
            private set
            {
                _isEasyGenConnectionActive = value;
                RaisePropertyChanged(() => IsEasyGenConnectionActive);
            }
        }

        /// <summary>
        /// Verifies the local SQL connection first, waiting up to about two minutes, and throws if
        /// it stays down. It then decides Authenticated: false with no user name, true within the
        /// authentication period, and otherwise the outcome of the past-due prompt. Last, it caches
        /// the report flag and refreshes the staged config files.
        /// </summary>
        private void InitialStartupWork()
        {
            if (!CheckSqlConnection())
                throw new Exception("Unable to establish connection to the local SQL Server");

            if (string.IsNullOrEmpty(UserName))
            {
                Authenticated = false;
            }
            else if (!Authentication.CheckAuthenticationPeriod(UserName))
            {
                Authenticated = CheckPastDueUses();
            }
            else
            {
                Authenticated = true;
            }

            UpdateIsDcsrEnabledStatus();
            UpdateConfigFilesFromStage();
        }

        /// <summary>
        /// Each of the three files is replaced from its staged copy only when its validator accepts
        /// the staged file. The validators ignore the target path, and only the first one uses the
        /// technician id.
        /// </summary>
        private void UpdateConfigFilesFromStage()
        {
            string technicianId = Utilities.ConfigurationData.UserName;

            // Refresh drm file from stage if found there
            string stageUserDrmPath = StaticUtilities.GetLocalUserTechnicianFileStagePath(technicianId);
            string targetUserDrmPath = StaticUtilities.GetLocalUserTechnicianFilePath(technicianId);
            UpdateConfigFileFromStage(stageUserDrmPath, targetUserDrmPath, technicianId,
                (techId, stagePath, targetPath) => Utilities.IsDrmFileCorrect(techId, stagePath));

            // Refresh dsmusers.xml from stage if found there
            string stageUserDsmUsersPath = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;
            string targetUserDsmUsersPath = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            UpdateConfigFileFromStage(stageUserDsmUsersPath, targetUserDsmUsersPath, technicianId,
                (techId, stagePath, targetPath) => Utilities.IsDsmUsersFileCorrect(stagePath));

            // Refresh FileTransfer.xml from stage if found there
            string stageUserFileTransferPath = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
            string targetUserFileTransferPath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
            UpdateConfigFileFromStage(stageUserFileTransferPath, targetUserFileTransferPath, technicianId,
                (techId, stagePath, targetPath) => Utilities.IsFileTransferFileCorrect(stagePath));
        }

        /// <summary>
        /// There are three cases. With no staged file, nothing happens. A valid staged file
        /// overwrites the target and is then deleted. An invalid staged file is deleted without
        /// copying. Deletion is skipped for the technician id checked in the code.
        /// </summary>
        private void UpdateConfigFileFromStage(string sourcePath, string targetPath, string technicianId,
            Func<string, string, string, bool> isFileCorrect)
        {
            if (File.Exists(sourcePath) && isFileCorrect(technicianId, sourcePath, targetPath))
            {
                try
                {
                    // Copy and delete share one try block, so a failed copy is logged and the
                    // staged file is kept for a later attempt.
                    File.Copy(sourcePath, targetPath, true);

                    if (technicianId != "XX0000")   // never delete config at SAP's desktop
                    {
                        DeleteFile(sourcePath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Could not copy stage config file", ex);
                }
            }
            else
            {
                if (File.Exists(sourcePath))
                {
                    if (technicianId != "XX0000")   // never delete config at SAP's desktop
                    {
                        DeleteFile(sourcePath);
                    }
                }
            }
        }

        private void DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not delete stage config file", ex);
            }
        }

        /// <summary>
        /// Returns true only when past-due uses remain and the user answers No to
        /// re-authenticating. That answer spends one use: with 3 left, the prompt shows 3, the
        /// store drops to 2 and the user is let in. Yes starts ReAuthenticate and returns false.
        /// With 0 or fewer uses left, it returns false without asking.
        /// </summary>
        private bool CheckPastDueUses()
        {
            bool usePastDue = false;
            int pastDueUses = Authentication.GetPastDueUses(UserName);
            if (pastDueUses > 0)
            {
                if (MessageBox.Show(
                        TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_PASTDUE") + " " +
                        pastDueUses,
                        "Technician Dashboard: " + TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_PASTDUE_HEADER"),
                        MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes)
                {
                    ReAuthenticate();
                }
                else
                {
                    Utilities.SetPastDueUses(UserName, pastDueUses - 1);
                    usePastDue = true;
                }
            }

            return usePastDue;
        }

        /// <summary>
        /// Runs on a pool thread. It compares the fresh status with ServiceAccess.ConnectionLost
        /// and acts only on a change: going online starts the sync timer and an immediate sync, and
        /// going offline stops the timer. Connected is pushed to the child view models on every
        /// check.
        /// </summary>
        private void CheckConnection()
        {
            if (!ConnectionEnabled)
                return;

            // A check still in progress makes this tick return at once. The flag is cleared at the
            // end and on the SoapException path.
            if (_checkingConnection)
                return;

            _checkingConnection = true;

            bool connected;

            try
            {
                connected = ServiceAccess.CheckConnectionStatus(UserName);
            }
            catch (WebException)
            {
                connected = false;
            }
            catch (InvalidOperationException)
            {
                connected = false;
            }
            catch (SoapException)
            {
                // A SoapException abandons this check without touching any state, so neither the
                // online nor the offline path runs.
                _checkingConnection = false;
                return;
            }

            bool goingOnline = false;
            bool goingOffline = false;

            // For example, ConnectionLost true and connected true gives goingOnline, while
            // ConnectionLost false and connected false gives goingOffline. When they agree, both
            // stay false.
            if (!ServiceAccess.ConnectionLost && !connected)
            {
                goingOffline = true;
            }
            else if (ServiceAccess.ConnectionLost & connected)
            {
                goingOnline = true;
            }

            // The lock matches the one in StartStopConnection, because this method runs on the
            // thread pool.
            lock (_boolLock)
            {
                ServiceAccess.ConnectionLost = !connected;
            }

            // The first sync tick comes after SyncInterval. The immediate sync is queued with
            // BeginInvoke so this pool thread does not wait for it. The timer's own callback
            // blocks its thread in Invoke until StartSync returns.
            if (goingOnline)
            {
                Connected = true;
                SaveLastTimeConnectedToServer(true);

                if (_syncTimer == null)
                {
                    _syncTimer = new Timer(o => Application.Current.Dispatcher.Invoke(StartSync), null, SyncInterval,
                        SyncInterval);
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(StartSync));
            }
            else if (goingOffline)
            {
                Connected = false;
                SaveLastTimeConnectedToServer(false);
                if (_syncTimer != null)
                {
                    _syncTimer.Dispose();
                    _syncTimer = null;
                }
            }

            // Runs on every check, not only on changes, so the child view models and ServiceAccess
            // always match Connected.
            if (SyncMonitorViewModel != null)
                SyncMonitorViewModel.Connected = Connected;
            FileDistributionViewModel.Connected = Connected;

            ServiceAccess.Connected = Connected;
            _checkingConnection = false;
        }

        /// <summary>
        /// Records a connection change in the activity log. On connect it also stores the time and,
        /// for users who are not distributors, updates the last authentication and resets past-due
        /// uses to 3. Every failure is logged and swallowed; a failure in WriteActivity skips the
        /// steps after it.
        /// </summary>
        private void SaveLastTimeConnectedToServer(bool connected)
        {
            try
            {
                var preferedServiceTool = ServiceTools.DSM;

                if (connected)
                {
                    // The date is stored as an OLE Automation number with the culture's decimal
                    // separator replaced by ".", so a value such as 12345,75 is written as
                    // 12345.75 whatever the culture.
                    Utilities.UpdateUserDrmAttribute(UserName, preferedServiceTool, "LastTimeConnectedToServer",
                        DateTime.Now.ToOADate().ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                    WriteActivity(preferedServiceTool, "Connected to DSM");
                    if (!ArmClient.GetSpecificUserInformation(UserName).IsDistributor)
                    {
                        ArmClient.UpdateLastAuthentication(UserName, preferedServiceTool.ToContract());
                        Utilities.SetPastDueUses(UserName, 3);
                    }
                }
                else
                {
                    WriteActivity(preferedServiceTool, "Disconnected from DSM");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("error SaveLastTimeConnectedToServer log: " + ex.Message, ex);
            }
        }

        private void WriteActivity(ServiceTools serviceTool, string message)
        {
            try
            {
                ArmClient.WriteActivityLog(serviceTool.ToContract(), message, null, false);
            }
            catch (Exception ex)
            {
                Logger.Error("error writing activity log: " + ex.Message, ex);
                // Rethrown so that callers such as StartStopConnection see the failure.
                // SaveLastTimeConnectedToServer catches it itself, and so does turning the
                // connection off.
                throw;
            }
        }

        /// <summary>
        /// Turning the connection on logs first, so a failed log leaves ConnectionEnabled false and
        /// creates no timer. Turning it off disposes the connection, sync and file-distribution
        /// timers, logs, marks the connection lost and clears the flags. Both change notifications
        /// are raised at the end either way.
        /// </summary>
        public void StartStopConnection(bool startConnection)
        {
            if (startConnection)
            {
                WriteActivity(ServiceTools.DSM, "User turned on DSM connection");
                ConnectionEnabled = true;
                // Due time 0 runs the first check at once. Each tick hands CheckConnection to the
                // thread pool, so the timer thread is not held by a slow check;
                // _checkingConnection skips a tick that overlaps.
                _connectionTimer = new Timer(
                    o => ThreadPool.QueueUserWorkItem(obj => CheckConnection()),
                    null, 0,
                    ConnectionInterval);
            }
            else
            {
                if (_connectionTimer != null)
                {
                    _connectionTimer.Dispose();
                    _connectionTimer = null;
                }

                if (_syncTimer != null)
                {
                    _syncTimer.Dispose();
                    _syncTimer = null;
                }

                if (_fileDistributionSyncTimer != null)
                {
                    _fileDistributionSyncTimer.Dispose();
                    _fileDistributionSyncTimer = null;
                }

                // WriteActivity logs and rethrows a failure; the connection is turned off all the
                // same, since the timers above are already disposed.
                try
                {
                    WriteActivity(ServiceTools.DSM, "User turned off DSM connection");
                }
                catch (Exception)
                {
                }
                lock (_boolLock)
                {
                    // After a later StartStopConnection(true), the first successful check sees
                    // ConnectionLost true and connected true, takes the going-online path and
                    // restarts syncing.
                    ServiceAccess.ConnectionLost = true;
                }

                ConnectionEnabled = false;
                Connected = false;
                ServiceAccess.Connected = false;
            }

            // ConnectionEnabled has no notifying setter, so its change is raised here.
            RaisePropertyChanged(() => Connected);
            RaisePropertyChanged(() => ConnectionEnabled);
        }

        /// <summary>
        /// Uses ShowInTaskbar as the visible state. A shown window is hidden and its tray item
        /// relabelled to show it. A hidden one is relabelled to hide it and restored maximized, and
        /// then a patch check starts without being awaited. If several MainWindow instances exist,
        /// the last one in Application.Current.Windows is used.
        /// </summary>
        public void UpdateWindowVisibility()
        {
            MainWindow mainWindow = null;
            foreach (var window in Application.Current.Windows)
            {
                if (window is MainWindow)
                    mainWindow = window as MainWindow;
            }

            if (mainWindow != null)
            {
                if (mainWindow.ShowInTaskbar)
                {
                    mainWindow.ShowWindowItem.Header = TranslationSupport.GetText("SYSTRAY_SHOW");
                    mainWindow.ShowInTaskbar = false;
                    mainWindow.Hide();
                }
                else
                {
                    mainWindow.ShowWindowItem.Header = TranslationSupport.GetText("SYSTRAY_HIDE");

                    // ContextIdle priority runs the restore after pending input and rendering work
                    // on the dispatcher.
                    mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        mainWindow.Show();
                        mainWindow.Visibility = Visibility.Visible;
                        mainWindow.WindowState = WindowState.Maximized;
                        mainWindow.ShowInTaskbar = true;
                        mainWindow.Activate();

                        StartPatchCheckAsync();
                    }), DispatcherPriority.ContextIdle);
                }
            }
        }

        /// <summary>
        /// Filled by StartPatchCheckAsync with the DSM patches. It is null until the first check,
        /// and ClickPatchNotificationCommand passes it as it stands.
        /// </summary>
        public List<PatchData> Patches { get; set; }

        /// <summary>
        /// The first call creates the timer with due time 0, so a check runs at once. Later calls
        /// only reschedule, so the next check waits a full interval. ShowPatchPopupAsync calls this
        /// with the default, which returns the timer to hourly.
        /// </summary>
        public void InitPatchNotifications(int patchInterval = standardPatchInterval)
        {
            if (_patchTimer == null)
            {
                // Invoke with a method returning Task waits only until StartPatchCheckAsync hands
                // back its task, not until the check completes.
                _patchTimer = new Timer(_ => Application.Current.Dispatcher.Invoke(StartPatchCheckAsync),
                    null, 0, patchInterval);
            }
            else
            {
                // Change(patchInterval, patchInterval) delays the next tick by a whole interval.
                // For example, switching to forced mode gives the next check in 10 minutes, not at
                // once.
                _patchTimer.Change(patchInterval, patchInterval);
            }
        }

        /// <summary>
        /// Same create-or-reschedule rule as InitPatchNotifications, for the service tool patch
        /// timer.
        /// </summary>
        public void InitToolPatchNotifications(int patchInterval = standardPatchInterval)
        {
            if (_toolPatchTimer == null)
            {
                // Task.Run plus InvokeAsync returns the timer thread at once. The check itself
                // still runs on the UI dispatcher.
                _toolPatchTimer = new Timer(_ => Task.Run(() => Application.Current.Dispatcher.InvokeAsync(StartToolPatchCheckAsync)),
                    null, 0, patchInterval);
            }
            else
            {
                _toolPatchTimer.Change(patchInterval, patchInterval);
            }
        }

        /// <summary>
        /// One flag for both checks: while either is running, including while its dialogs are open,
        /// the other and any timer tick return without checking.
        /// </summary>
        private volatile bool _isPatchChecking;

        /// <summary>
        /// Checks every service tool except DSM, one at a time, so patch dialogs never overlap. An
        /// exception ends the loop for the remaining tools and is logged, and the flag is cleared
        /// in finally.
        /// </summary>
        public async Task StartToolPatchCheckAsync()
        {
            if (_isPatchChecking)
                return;

            try
            {
                _isPatchChecking = true;
                // ToArray takes a snapshot, so refreshing tool lists during a patch does not
                // change the loop.
                var stpToPatch = ServiceToolPaths.Instance.GetServiceTools().Where(t => t.Name != ServiceTools.DSM).ToArray();
                foreach (var serviceToolPath in stpToPatch)
                {
                    await PatchServiceToolAsync(serviceToolPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Tool Patch checking problem", ex);
            }
            finally
            {
                _isPatchChecking = false;
            }
        }

        /// <summary>
        /// Loads DSM patches. If any exist, it notifies the user and then chooses the timer
        /// interval. Nothing changes when the list is null or empty.
        /// </summary>
        public async Task StartPatchCheckAsync()
        {
            if (_isPatchChecking)
                return;

            try
            {
                _isPatchChecking = true;
                Patches = PatchDeployment.GetAvailablePatchFiles(ServiceToolPaths.Instance.GetSTPByName(ServiceTools.DSM));
                if (Patches != null && Patches.Count > 0)
                {
                    var currentDate = DateTime.Now;
                    // NotifyPatchAsync runs EvaluatePatches on Patches first, so patches it marks
                    // auto-apply count in the interval test below. Its popup also resets the timer
                    // to hourly, and the call below runs afterwards and so decides the final
                    // interval.
                    await NotifyPatchAsync();
                    // Forced mode applies when any patch is auto-apply or was notified more than 7
                    // whole days away. For example, a notification 9 days ago gives 9 > 7 and a
                    // 10-minute interval. Math.Abs counts future dates by distance too.
                    if (Patches.Any(x => x.AutoApply || (x.NotificationDate.HasValue &&
                                                         Math.Abs((currentDate - x.NotificationDate.Value).Days) >
                                                         NotificationDatePeriod.TotalDays)))
                    {
                        InitPatchNotifications(forcePatchInterval);
                    }
                    else
                    {
                        InitPatchNotifications();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Patch checking problem", e);
            }
            finally
            {
                _isPatchChecking = false;
            }
        }

        /// <summary>
        /// Marks patches auto-apply once their PatchDate is more than 14 whole days away, or, when
        /// there is no PatchDate, once their NotificationDate is more than 7. It never clears the
        /// flag. TimeSpan.Days truncates, so 7 days 23 hours counts as 7 and does not pass.
        /// </summary>
        private void EvaluatePatches(List<PatchData> patchFiles)
        {
            DateTime currentDate = DateTime.Now;
            patchFiles
                .Where(x => (x.PatchDate.HasValue && Math.Abs((currentDate - x.PatchDate.Value).Days) > PatchDatePeriod.TotalDays) ||
                            (!x.PatchDate.HasValue && x.NotificationDate.HasValue && Math.Abs((currentDate - x.NotificationDate.Value).Days) > NotificationDatePeriod.TotalDays))
                .ForEach(x => x.AutoApply = true);
        }

        /// <summary>
        /// Shows the blocking popup when a patch is auto-apply or its notification period has
        /// passed, and a tray balloon otherwise. Errors are logged together with the Icon value.
        /// </summary>
        private async Task NotifyPatchAsync()
        {
            try
            {
                DateTime currentDate = DateTime.Now;
                EvaluatePatches(Patches);

                // The popup gets the list without ManagerPatcher entries, matched by comparing the
                // enum name as text.
                bool hasAutoApply = Patches.FirstOrDefault(x => x.AutoApply) != null;
                bool hasNotificationDatePassed = (Patches.FirstOrDefault(x => x.NotificationDate.HasValue &&
                                                                              Math.Abs((currentDate - x.NotificationDate.Value).Days) > NotificationDatePeriod.TotalDays) != null);

                //Patch DSM version first
                var patchedItems = Patches.Where(p => p.ServiceTool != ServiceTools.ManagerPatcher.ToString()).ToList();

                if (hasAutoApply || hasNotificationDatePassed)
                {
                    await ShowPatchPopupAsync(patchedItems);
                }
                else
                {
                    ShowTaskbarBalloonTip(_patchNotifTitle, _patchNotifText);
                }
            }
            catch (Exception xe)
            {
                Logger.Error($"Couldn't Notify Patch => Icon = {Icon}", xe);
            }
        }

        /// <summary>
        /// Does nothing while Icon is unset. Each balloon adds a click subscription, which the
        /// click handler removes again.
        /// </summary>
        private void ShowTaskbarBalloonTip(string title, string message)
        {
            if (Icon != null)
            {
                Icon.ShowBalloonTip(title, message, BalloonIcon.None);
                Icon.TrayBalloonTipClicked += Icon_BalloonTipClicked;
            }
        }

        /// <summary>
        /// Unlike NotifyPatchAsync, this passes the full Patches list, ManagerPatcher entries
        /// included.
        /// </summary>
        public ICommand ClickPatchNotificationCommand
        {
            get
            {
                return new AsyncCommand(async () => await ShowPatchPopupAsync(Patches));
            }
        }

        /// <summary>
        /// True when at least one process named DocGenerator is running.
        /// </summary>
        private bool IsDocGeneratorRunning()
        {
            Process[] processes = Process.GetProcessesByName("DocGenerator");
            return processes != null && processes.Length > 0;
        }

        /// <summary>
        /// Only the first entry in patchFiles decides the outcome, because every path through the
        /// loop body ends in break. Auto-apply asks through the message box. A patch that was
        /// notified before gets a countdown or an expired alert. One never notified gets the full
        /// 7-day countdown. A consent then has to pass the connection and DocGenerator checks
        /// before the patcher runs.
        /// </summary>
        public async Task ShowPatchPopupAsync(IList<PatchData> patchFiles, bool force = false)
        {
            // Resets the periodic DSM check to the standard hourly interval whenever the popup is
            // shown.
            InitPatchNotifications();

            var window = Application.Current.Windows.Count > 0 ? Application.Current.Windows[0] : null;
            if (window != null)
            {
                window.Show();
                window.Visibility = Visibility.Visible;
                window.WindowState = WindowState.Maximized;
                window.ShowInTaskbar = true;
                window.Activate();
            }

            bool canUpgrade = false;
            DateTime currentDate = DateTime.Now;
            if (patchFiles != null)
            {
                // A null list skips the prompts, so canUpgrade stays false and nothing is patched.
                foreach (var patchData in patchFiles)
                {
                    if (patchData.AutoApply)
                    {
                        string msg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE");
                        canUpgrade = patchMessageBox.Show(msg, _patchNotifTitle) != 0;
                        break;
                    }

                    if (patchData.NotificationDate.HasValue)
                    {
                        // Remaining grace time is the notification time plus 7 days minus now,
                        // floored at zero. For example, a notification 5 days 3 hours ago leaves 1
                        // day 21 hours, filled into the xxdxx, xxhxx and xxmxx placeholders.
                        TimeSpan remainingTime = patchData.NotificationDate.Value.AddDays(NotificationDatePeriod.TotalDays) - currentDate;
                        if (remainingTime.TotalSeconds < 0)
                            remainingTime = TimeSpan.Zero;

                        // Zero remaining time, or more than 7 whole days, which happens when the
                        // notification date lies over a day in the future, shows an OK-only alert
                        // and forces the upgrade.
                        if (remainingTime.Days > NotificationDatePeriod.TotalDays || remainingTime.TotalSeconds <= 0)
                        {
                            var alertMessageViewModel =
                                new MessageViewModel(
                                    TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                                    TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_EXPIRED"), "",
                                    TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"), null,
                                    patchData.ServiceTool + @"\" + patchData.SoftwareVersion);
                            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, alertMessageViewModel, this);
                            canUpgrade = true;
                            break;
                        }

                        // In this branch snoozing only shows the delay text. The stored
                        // notification date is left unchanged, so the countdown continues.
                        var msgText = new StringBuilder(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_SUBNOTE"));
                        msgText.Replace("xxdxx", remainingTime.Days.ToString()).Replace("xxhxx", remainingTime.Hours.ToString())
                            .Replace("xxmxx", remainingTime.Minutes.ToString());
                        var patchMessageViewModel =
                            new MessageViewModel(
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE"),
                                msgText.ToString(),
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_UPGRADE"),
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_LATER"),
                                patchData.ServiceTool + @"\" + patchData.SoftwareVersion);
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, patchMessageViewModel, this);
                        if (patchMessageViewModel.Accepted)
                        {
                            canUpgrade = true;
                            break;
                        }

                        if (patchMessageViewModel.Snoozed)
                        {
                            var delayPeriod = new StringBuilder(
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_DELAY"));
                            delayPeriod.Replace("xxdxx", remainingTime.Days.ToString()).Replace("xxhxx", remainingTime.Hours.ToString())
                                .Replace("xxmxx", remainingTime.Minutes.ToString());
                            var snoozedMessageViewModel = new MessageViewModel("", delayPeriod.ToString(), "",
                                TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, snoozedMessageViewModel, this);
                        }

                        break;
                    }

                    // A patch never notified shows the full period (7, 0 and 0). Snoozing calls
                    // SetPatchNotificationDate, which starts that patch's countdown.
                    var msgText_ = new StringBuilder(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_SUBNOTE"));
                    msgText_.Replace("xxdxx", NotificationDatePeriod.Days.ToString()).Replace("xxhxx", NotificationDatePeriod.Hours.ToString())
                        .Replace("xxmxx", NotificationDatePeriod.Minutes.ToString());

                    var patchMessageViewModel_ = new MessageViewModel(
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE"),
                        msgText_.ToString(), TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_UPGRADE"),
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_LATER"),
                        patchData.ServiceTool + @"\" + patchData.SoftwareVersion);
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, patchMessageViewModel_, this);
                    if (patchMessageViewModel_.Accepted)
                    {
                        canUpgrade = true;
                        break;
                    }

                    if (patchMessageViewModel_.Snoozed)
                    {
                        var delayPeriod = new StringBuilder(
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_DELAY"));
                        delayPeriod.Replace("xxdxx", NotificationDatePeriod.Days.ToString())
                            .Replace("xxhxx", NotificationDatePeriod.Hours.ToString()).Replace("xxmxx", NotificationDatePeriod.Minutes.ToString());
                        MessageViewModel messageViewModel = new MessageViewModel("", delayPeriod.ToString(), "",
                            TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel, this);
                        patchData.SetPatchNotificationDate();
                    }

                    break;
                }
            }

            // The connection check runs only after consent, because && short-circuits.
            // Distributors skip the connection requirement.
            if (canUpgrade && !ArmClient.CheckConnectionStatusForTool(UserName,
                    ServiceToolPaths.Instance.GetServiceToolNames()) && !ArmClient.GetSpecificUserInformation(UserName).IsDistributor)
            {
                MessageBox.Show(
                    TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCH_NOT_CONNECTED"),
                    "", MessageBoxButton.OK);
                canUpgrade = false;
            }

            // A running DocGenerator process cancels the upgrade after a message, even when the
            // user agreed.
            if (canUpgrade && IsDocGeneratorRunning())
            {
                MessageBox.Show(
                    TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCH_DOCGENERATOR_RUNNING"),
                    "", MessageBoxButton.OK);
                canUpgrade = false;
            }

            // The patcher update is awaited but its result is ignored, and RunDsmPatcher runs
            // either way.
            if (canUpgrade)
            {
                //Upgrade DsmPatcher from inside Dsm
                await PatchManagerPatcherAsync();

                //Run DsmPatcher
                RunDsmPatcher();
            }
        }

        /// <summary>
        /// Starts the patcher tool and shuts this application down. When IsPatcherAgentAvailable
        /// returns 0, it shows the no-agent message and returns instead. Exceptions are logged and
        /// the application keeps running.
        /// </summary>
        private void RunDsmPatcher()
        {
            try
            {
                var isAgentAvailable = PatchDeployment.IsPatcherAgentAvailable();

                // Only the value 0 stops the launch here. Every other value continues to the
                // patcher.
                if (isAgentAvailable == 0)
                {
                    var messageViewModel = new MessageViewModel(ServiceTools.DSM.GetDescription(),
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOAGENT"), "",
                        TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel);

                    return;
                }

                ServiceToolUtilities.StartServiceTool(ServiceTools.ManagerPatcher);

                // Shutdown runs right after the start call, whatever StartServiceTool reports.
                Application.Current.Shutdown();
            }
            catch (Exception xe)
            {
                Logger.Error($"DsmPatcher error.", xe);
            }
        }

        /// <summary>
        /// True when the deployment result is greater than 0. In PatchServiceToolAsync's result
        /// switch, 1 is the success code.
        /// </summary>
        private async Task<bool> PatchManagerPatcherAsync()
        {
            int deployResult = await PatchDeployment.DeployPatchesAsync(ServiceToolPaths.Instance.GetSTPByName(ServiceTools.ManagerPatcher));
            return deployResult > 0;
        }

        /// <summary>
        /// Prompts for and applies one patch to a non-DSM service tool. For ManagerPatcher it
        /// returns the deployment outcome without asking. Otherwise false means nothing blocked a
        /// launch, and true is returned only when the tool's launch file is in use or its check
        /// failed. StartToolPatchCheckAsync ignores the result.
        /// </summary>
        public async Task<bool> PatchServiceToolAsync(ServiceToolPath serviceToolPath)
        {
            DateTime currentDate = DateTime.Now;
            List<PatchData> patchDatas;

            patchDatas = PatchDeployment.GetAvailablePatchFiles(serviceToolPath);

            // Runs before the empty check, and may set AutoApply, which then puts such patches
            // first in the ordering below.
            EvaluatePatches(patchDatas);

            bool cancelLaunch = false;
            var toolName = serviceToolPath.Name.GetDescription();

            if (patchDatas != null && patchDatas.Count > 0)
            {
                // ManagerPatcher patches are deployed at once, with none of the readiness checks
                // or prompts below.
                if (serviceToolPath.Name == ServiceTools.ManagerPatcher)
                {
                    //Patch DsmPatcher
                    return await PatchManagerPatcherAsync();
                }
                else
                {
                    // A tool that is not ready gets a message, with the reason path when one is
                    // given, and returns false before any prompt.
                    if (!PatchDeployment.IsServiceToolReadyForPatch(serviceToolPath))
                    {
                        var patchPath = PatchDeployment.GetServiceToolPathReason(serviceToolPath);
                        if (!string.IsNullOrEmpty(patchPath))
                        {
                            MessageBox.Show(
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE1") + " " + patchPath,
                                toolName);
                        }
                        else
                        {
                            MessageBox.Show(
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHAVAILABLE2"),
                                toolName);
                        }

                        return false;
                    }
                }

                bool canUpgrade;

                // The list is non-empty here, so First is safe. Auto-apply patches sort first,
                // then the lowest Id. For example, Ids 5 (not auto), 3 (auto) and 7 (auto) order
                // as 3, 7, 5, so 3 is picked.
                PatchData currentPatch = patchDatas.OrderByDescending(p => p.AutoApply).ThenBy(p => p.Id).First();
                if (currentPatch.AutoApply)
                {
                    var messageViewModel = new MessageViewModel(toolName + ": " +
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE_REQ"), "",
                        TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"), "",
                        currentPatch.ServiceTool + @"\" + currentPatch.SoftwareVersion);
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel);
                    canUpgrade = true;
                }
                else if (currentPatch.NotificationDate.HasValue)
                {
                    // Same grace arithmetic as the DSM popup, clamped at zero, with the same
                    // expired-or-over-7-days rule that forces the upgrade.
                    TimeSpan remainingTime =
                        currentPatch.NotificationDate.Value.AddDays(NotificationDatePeriod.TotalDays) - currentDate;
                    if (remainingTime.TotalSeconds < 0)
                        remainingTime = TimeSpan.Zero;

                    if (remainingTime.Days > NotificationDatePeriod.TotalDays || remainingTime.TotalSeconds <= 0)
                    {
                        var alertMessageViewModel =
                            new MessageViewModel(toolName + ": " +
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE_EXPIRED"), "",
                                TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"), null, currentPatch.ServiceTool + @"\" + currentPatch.SoftwareVersion);
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, alertMessageViewModel);
                        canUpgrade = true;
                    }
                    else
                    {
                        var msgText = new StringBuilder(
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_SUBNOTE"));
                        msgText.Replace("xxdxx", remainingTime.Days.ToString()).Replace("xxhxx", remainingTime.Hours.ToString())
                            .Replace("xxmxx", remainingTime.Minutes.ToString());
                        var patchMessageViewModel = new MessageViewModel(toolName + ": " +
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE"), msgText.ToString(),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_UPGRADE"),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_LATER"),
                            currentPatch.ServiceTool + @"\" + currentPatch.SoftwareVersion);
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, patchMessageViewModel);

                        // Any answer other than accept counts as later. In this branch the
                        // notification date is not reset.
                        if (patchMessageViewModel.Accepted)
                        {
                            canUpgrade = true;
                        }
                        else
                        {
                            var delayPeriod = new StringBuilder(
                                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE_DELAY"));
                            delayPeriod.Replace("xxdxx", remainingTime.Days.ToString()).Replace("xxhxx", remainingTime.Hours.ToString())
                                .Replace("xxmxx", remainingTime.Minutes.ToString());
                            var snoozedMessageViewModel = new MessageViewModel(toolName,
                                delayPeriod.ToString(), "",
                                TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, snoozedMessageViewModel);

                            canUpgrade = false;
                        }
                    }
                }
                else
                {
                    var msgText =
                        new StringBuilder(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_SUBNOTE"));
                    msgText.Replace("xxdxx", NotificationDatePeriod.Days.ToString())
                        .Replace("xxhxx", NotificationDatePeriod.Hours.ToString()).Replace("xxmxx", NotificationDatePeriod.Minutes.ToString());
                    var patchMessageViewModel =
                        new MessageViewModel(toolName + ": " +
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_HEADER"),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE"), msgText.ToString(),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_UPGRADE"),
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DSMPATCHAVAILABLE_LATER"),
                            currentPatch.ServiceTool + @"\" + currentPatch.SoftwareVersion);
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, patchMessageViewModel);

                    if (patchMessageViewModel.Accepted)
                    {
                        canUpgrade = true;
                    }
                    else
                    {
                        var delayPeriod = new StringBuilder(
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_STPATCHAVAILABLE_DELAY"));
                        delayPeriod.Replace("xxdxx", NotificationDatePeriod.Days.ToString())
                            .Replace("xxhxx", NotificationDatePeriod.Hours.ToString()).Replace("xxmxx", NotificationDatePeriod.Minutes.ToString());
                        var messageViewModel =
                            new MessageViewModel(toolName, delayPeriod.ToString(), "",
                                TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                        WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel);
                        // Starts this patch's 7-day countdown the first time the user postpones
                        // it.
                        currentPatch.SetPatchNotificationDate();
                        canUpgrade = false;
                    }
                }

                // Same connection requirement as the DSM popup, skipped for distributors.
                if (canUpgrade && !ArmClient.CheckConnectionStatusForTool(
                        UserName, ServiceToolPaths.Instance.GetServiceToolNames())
                    && !ArmClient.GetSpecificUserInformation(UserName).IsDistributor)
                {
                    MessageBox.Show(
                        TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCH_NOT_CONNECTED"),
                        toolName, MessageBoxButton.OK);
                    canUpgrade = false;
                }

                if (canUpgrade)
                {
                    bool canUpdate = false;
                    try
                    {
                        // If the check throws, canUpdate stays false, so the tool is treated as in
                        // use and cancelLaunch becomes true.
                        canUpdate = !ProcessUtility.IsFileUsedByProcess(serviceToolPath.LaunchPath);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error while checking LunchPath " + serviceToolPath.LaunchPath, ex);
                    }

                    if (canUpdate)
                    {
                        SetBusy(TranslationFactory.Instance.TranslationSupport.GetText("TEXT_PATCHINPROGRESS"));
                        var patchResult = await PatchDeployment.DeployPatchesAsync(serviceToolPath);
                        SetIdle();
                        string patchMsg;

                        // Turns the deployment code into a message: -2, -10 and 0 give one text,
                        // -11 and -12 agent texts, -1 file not found, 1 success, and any other
                        // value the unknown-code text followed by the number.
                        switch (patchResult)
                        {
                            case -2:
                            case -10:
                            case 0:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOBATCH");
                                break;
                            case -11:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_NOAGENT");
                                break;
                            case -12:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_AGENTNOTWORKING");
                                break;
                            case -1:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_FILENOTFOUND");
                                break;
                            case 1:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_SUCCESS");
                                break;
                            default:
                                patchMsg = TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR_UNKNOWNCODE") +
                                    patchResult;
                                break;
                        }

                        if (patchResult != 1)
                        {
                            MessageViewModel
                                messageViewModel =
                                    new MessageViewModel(toolName, patchMsg, "",
                                        TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel);
                        }
                        else
                        {
                            // Success reports the SoftwareVersion of the first entry in
                            // patchDatas, then marks currentPatch as deployed by its Id.
                            ArmClient.UploadUserSoftwareInfo(
                                Utilities.ConfigurationData.UserName, serviceToolPath.Name.ToContract(),
                                patchDatas.FirstOrDefault().SoftwareVersion);

                            MessageViewModel
                                messageViewModel =
                                    new MessageViewModel(toolName, patchMsg, "",
                                        TranslationFactory.Instance.TranslationSupport.GetText("AUTH_BTN_OK"));
                            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, messageViewModel);
                            PatchDeployment.MarkPatchAsDeployed(currentPatch.Id);
                        }
                    }
                    else
                    {
                        MessageBox.Show(
                            Helpers.GetDescription(serviceToolPath.Name) + " " +
                            TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_PATCHERROR"),
                            toolName);
                        cancelLaunch = true;
                    }

                    // Refreshes the tool lists after every upgrade attempt, whether it succeeded
                    // or not.
                    UpdateUserSettingsServiceTools();
                }
            }

            return cancelLaunch;
        }

        /// <summary>
        /// Syncs only when authenticated, enabled, connected and a sync monitor exists; otherwise
        /// it only logs. Both timer threads and event callers reach here, and Invoke puts the
        /// command on the UI thread.
        /// </summary>
        private void StartSync()
        {
            Logger.Info("Starting main Sync");
            if (Authenticated && ConnectionEnabled && Connected && SyncMonitorViewModel != null)
            {
                Application.Current.Dispatcher.Invoke(
                    () => SyncMonitorViewModel.SyncCommand.Execute(null));
            }
        }

        private void SyncMonitorViewModelSyncStartedEvent(object sender, EventArgs eventArgs)
        {
            StatusMessage = TranslationSupport.GetText("TEXT_SYNCING");
        }

        /// <summary>
        /// Clears the status text. The first completion creates the 6-hour file-distribution timer
        /// and queues an immediate file-distribution sync. Later completions return early while the
        /// timer exists.
        /// </summary>
        private void SyncMonitorViewModelSyncCompletedEvent(object sender, EventArgs eventArgs)
        {
            StatusMessage = "";
            if (_fileDistributionSyncTimer != null)
                return;

            // The first timer tick comes after a full FileDistributionSyncInterval. The
            // BeginInvoke below covers the immediate run.
            _fileDistributionSyncTimer = new Timer(
                o => Application.Current.Dispatcher.Invoke(StartFileDistributionSync),
                null,
                FileDistributionSyncInterval,
                FileDistributionSyncInterval);
            Application.Current.Dispatcher.BeginInvoke(new Action(StartFileDistributionSync));
        }

        /// <summary>
        /// The file-distribution sync command runs on the UI thread. From a timer tick, the timer
        /// thread blocks in both Invoke calls until it finishes.
        /// </summary>
        private void StartFileDistributionSync()
        {
            Logger.Info("Starting FD Sync");
            Application.Current.Dispatcher.Invoke(
                                () => FileDistributionViewModel.SyncCommand.Execute(null));
        }

        private void SyncMonitorViewModelSyncProcessCompletedEvent(object sender, CompletedEventArgs eventArgs)
        {
            // Reacts only when the finished process changed data. A process reports its own type,
            // e.g. DeviceDownload for the devices.
            if (eventArgs?.ChangesMade == true)
            {
                // Device downloads refresh devices and mark reference data for refresh. Customer
                // downloads only mark it. Application settings refresh devices. Configuration
                // updates the IsSap-dependent items and tool lists. Both file-distribution types
                // reload that tab's data.
                switch (eventArgs.ProcessType)
                {
                    case ProcessTypes.DeviceDownload:
                        RefreshDevices();
                        ReferenceData.MarkForRefresh();
                        break;
                    case ProcessTypes.CustomerDownload:
                        ReferenceData.MarkForRefresh();
                        break;
                    case ProcessTypes.ApplicationSettingDownload:
                        RefreshDevices();
                        break;
                    case ProcessTypes.ConfigurationDownload:
                        UpdateSapDependentUiItems();
                        UpdateUserSettingsServiceTools();
                        break;
                    case ProcessTypes.FileDistributionMetadataDownload:
                    case ProcessTypes.FileDistributionFileDownload:
                        FileDistributionViewModel.LoadFileDistributionDataAsync();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Caches the report-availability result in the static StaticUtilities.IsDcsrEnabled flag
        /// at startup.
        /// </summary>
        private void UpdateIsDcsrEnabledStatus()
        {
            StaticUtilities.IsDcsrEnabled = ServiceDocumentConfigMgr.IsDcsrReportAvailable();
        }

        public void RefreshDevices()
        {
            DeviceSelectionViewModel.RefreshDevices();
        }

        /// <summary>
        /// Refreshes the settings tab's tool list, passing true, when that tab exists. Then it
        /// raises ServiceToolsCollection so the standalone tool list is rebuilt.
        /// </summary>
        public void UpdateUserSettingsServiceTools()
        {
            UserSettingsViewModel?.UpdateServiceTools(true);
            RaisePropertyChanged(() => ServiceToolsCollection);
        }

        private void DetachEasyGenEvents()
        {
            EasyGenService.ReportCreated -= OnEasyGenReportCreated;
            EasyGenService.ReportTerminated -= OnEasyGenReportTerminated;
            EasyGenService.ReportCompleted -= OnEasyGenReportCompleted;
        }

        /// <summary>
        /// Detaching first keeps repeated calls from stacking duplicate handlers on the shared
        /// static service.
        /// </summary>
        private void ReAttachEasyGenEvents()
        {
            DetachEasyGenEvents();
            EasyGenService.ReportCreated += OnEasyGenReportCreated;
            EasyGenService.ReportTerminated += OnEasyGenReportTerminated;
            EasyGenService.ReportCompleted += OnEasyGenReportCompleted;
        }

        /// <summary>
        /// Pushes the current IsSapEnabled and IsSap values to the tabs that exist, then asks the
        /// search service to refresh its availability.
        /// </summary>
        public void UpdateSapDependentUiItems()
        {
            if (MyWorkTabViewModel != null)
                MyWorkTabViewModel.UpdateIsSAPEnabled(IsSapEnabled);

            if (CustomerTabViewModel != null)
                CustomerTabViewModel.IsSapUser = IsSap;

            // Resolved once and cached in the field for later calls.
            if (_baseSearchModelFactory == null)
                _baseSearchModelFactory = ServiceLocator.Current.GetInstance<IIBaseSearchModelService>();

            if (_baseSearchModelFactory != null) _baseSearchModelFactory.RefreshIBaseSearchAvailability();
        }

        public void UpdateViewModels()
        {
            if (MyWorkTabViewModel != null) MyWorkTabViewModel.RefreshDocumentsList.Execute(null);
        }

        /// <summary>
        /// Retries opening the local database every 5 seconds until it succeeds or
        /// ConnectionInterval is used up. Attempts start at 0, 5,000 and so on up to 115,000 ms,
        /// which is 24 in all. It blocks the calling thread, the UI thread when called from
        /// Initialize, for that whole time.
        /// </summary>
        private static bool CheckSqlConnection()
        {
            bool isConnected = false;
            int timer = 0;
            SqlConnection conn = null;
            // The counter adds only the sleep time, so the time spent in each failed Open extends
            // the real wait beyond 2 minutes.
            while (!isConnected && timer < ConnectionInterval)
            {
                try
                {
                    conn = new SqlConnection(Utilities.ConfigurationData.DsmConnectionString);
                    conn.Open();
                    isConnected = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(5000);
                    timer = timer + 5000;
                }
                finally
                {
                    // Closes each test connection, successful or not. Only whether Open succeeded
                    // is kept.
                    if (conn != null)
                        conn.Close();
                }
            }

            return isConnected;
        }

        /// <summary>
        /// On true, it creates the device view model, raises the DashboardDocument change so the
        /// dashboard page is resolved again, and turns the connection on. False only clears the
        /// flag.
        /// </summary>
        public void SetAuthenticated(bool authenticateUser)
        {
            Logger.Info($"User has Authenticated : {authenticateUser}");

            Authenticated = authenticateUser;
            if (Authenticated)
            {
                DeviceSelectionViewModel = new DeviceSelectionViewModel(true);
                RaisePropertyChanged(() => DeviceSelectionViewModel);
                RaisePropertyChanged(() => DashboardDocument);
                StartStopConnection(true);
            }
        }

        /// <summary>
        /// Replaces the authentication view model with one created with true and sets Authenticated
        /// to false until SetAuthenticated is called again.
        /// </summary>
        public void ReAuthenticate()
        {
            AuthenticationViewModel = new AuthenticationViewModel(UserName, true, this);
            RaisePropertyChanged(() => AuthenticationViewModel);
            Authenticated = false;
        }

        /// <summary>
        /// Offers a pending patch for the tool first, then starts it with the arguments 0, 0, ""
        /// and 0.
        /// </summary>
        private async Task LaunchServiceToolAsync(ServiceToolPathsViewModel serviceToolVW)
        {
            var window = Application.Current.Windows.Count > 0 ? Application.Current.Windows[0] : null;

            await ApplyPatchForServiceToolAsync(serviceToolVW, window);
            // The as-cast already implies a non-null window. If the patch prompt showed the main
            // window, the toggle hides it again to the tray before the tool starts.
            if (window as MainWindow != null && window != null)
                UpdateWindowVisibility();
            ServiceToolUtilities.StartServiceTool(serviceToolVW.ServiceToolsName, 0, 0, "", 0);
        }

        private void OnWebBrowserNavigating(NavigatingCancelEventArgs args)
        {
            try
            {
                // The browser control's result decides whether the WebBrowser's own navigation is
                // cancelled. On an argument exception Cancel stays unchanged, so the navigation
                // goes ahead after logging. ArgumentNullException derives from ArgumentException
                // and is caught by the first clause.
                args.Cancel = _browserControl.Value.HandleNavigation(args.Uri);
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error(string.Format("Exception occurred trying to handle browser navigation: {0}", ex));
            }
            catch (ArgumentException ex)
            {
                Logger.Error(string.Format("Exception occurred trying to handle browser navigation: {0}", ex));
            }
        }

        /// <summary>
        /// Prompts only when the tool's PatchCanBeApplied is set. It brings the window forward,
        /// asks, and on acceptance awaits the update through the settings view model. If the user
        /// declines, the caller still launches the unpatched tool.
        /// </summary>
        private async Task ApplyPatchForServiceToolAsync(ServiceToolPathsViewModel serviceToolVW, Window window)
        {
            // First throws InvalidOperationException when no configured tool matches the name,
            // which ends LaunchServiceToolAsync before the tool starts.
            bool patchCanBeApplied =
                ServiceToolPaths.Instance.GetServiceTools().First(x => x.Name.Equals(serviceToolVW.ServiceToolsName))
                    .PatchCanBeApplied;

            if (!patchCanBeApplied)
                return;

            if (window != null)
            {
                window.Show();
                window.Visibility = Visibility.Visible;
                window.WindowState = WindowState.Maximized;
                window.ShowInTaskbar = true;
                window.Activate();
            }

            var message = string.Format(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICETOOLPATCHAVAILABLE"),
                    Helpers.GetDescription(serviceToolVW.ServiceToolsName));

            MessageViewModel alertMessageViewModel = new MessageViewModel(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICETOOLPATCHAVAILABLE_HEADER"),
                message, "", TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICETOOLPATCHAVAILABLE_UPGRADE"),
                TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICETOOLPATCHAVAILABLE_LATER"));
            WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, alertMessageViewModel, this);

            if (alertMessageViewModel.Accepted)
            {
                await UserSettingsViewModel.UpdateServiceToolAsync(serviceToolVW);
            }
        }

        /// <summary>
        /// Replaces the sync monitor with one built on the controller for IsSapEnabled users or on
        /// the other controller. Before replacing, it detaches the package runner and this class's
        /// four handlers from the old monitor, then attaches both to the new one.
        /// </summary>
        public void SetSyncController(bool isSapEnabled)
        {
            ICustomPackageRunner customPackageRunner = ServiceLocator.Current.GetInstance<ICustomPackageRunner>();

            // In the constructor there is no monitor yet, so this detach block is skipped on that
            // first call.
            if (SyncMonitorViewModel != null)
            {
                customPackageRunner.Detach();

                SyncMonitorViewModel.SyncStartedEvent -= SyncMonitorViewModelSyncStartedEvent;
                SyncMonitorViewModel.SyncCompletedEvent -= SyncMonitorViewModelSyncCompletedEvent;
                SyncMonitorViewModel.SyncProcessCompletedEvent -= SyncMonitorViewModelSyncProcessCompletedEvent;
                SyncMonitorViewModel.TaskbarNotificationEvent -= SyncMonitorViewModel_TaskbarNotificationEvent;
            }

            // The setter raises the change, so bindings switch to the new monitor.
            SyncMonitorViewModel = new SyncMonitorViewModel(isSapEnabled ? SapEnabledMainController.Current : NonSapMainController.Current);
            customPackageRunner.Attach(SyncMonitorViewModel);

            SyncMonitorViewModel.SyncStartedEvent += SyncMonitorViewModelSyncStartedEvent;
            SyncMonitorViewModel.SyncCompletedEvent += SyncMonitorViewModelSyncCompletedEvent;
            SyncMonitorViewModel.SyncProcessCompletedEvent += SyncMonitorViewModelSyncProcessCompletedEvent;
            SyncMonitorViewModel.TaskbarNotificationEvent += SyncMonitorViewModel_TaskbarNotificationEvent;
        }
    }
}
