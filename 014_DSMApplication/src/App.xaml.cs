/*
 * Starts the WPF application as a single instance, chooses touch or mouse templates, shows the
 * EULA on first run, and then builds the main window in the background with retries. Main creates
 * App, whose constructor sets up the container, mappings, converter namespaces, reference data and
 * the dispatcher exception handler. Main then sets IsTouchscreenMode, which swaps a merged
 * resource dictionary, before Run starts the application. Application_Startup hands main window
 * creation to DelayAndRepeatAction, which waits on a pool thread and runs the factory on the
 * dispatcher up to three times until it returns a non-null view model. The completion step stores
 * ShowWindow so SignalExternalCommandLineArgs can bring the window back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Markup;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using DSMApplication.ViewModel;
using BELDAVIK.Devices.Mapping;
using BELDAVIK.WPF;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Helper;
using BELDAVIK.EVNOVIK.Mapping;
using DSMUtilities;
using DSMSync.Mapping;
using BELDAVIK.Core;
using QuickConverter;
using Microsoft.Practices.ServiceLocation;
using DSMApplication.Properties;
using BELDAVIK.Customers.Mapping;
using Castle.Core.Logging;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication
{
    public partial class App : ISingleInstanceApp
    {
        //attribute to handle STA
        [STAThread]
        public static void Main()
        {
            // Any exception that escapes setup or Run ends up in a message box, after which Main
            // returns and the process ends.
            try
            {
                // Only the first process for the configured UniqueKey continues; a later launch
                // skips the whole body and leaves Main.
                if (SingleInstance<App>.InitializeAsFirstInstance(UniqueKey))
                {
                    var application = new App();
                    // InitializeComponent must run before IsTouchscreenMode is set, because the
                    // setter swaps a dictionary among the merged dictionaries loaded here.
                    application.InitializeComponent();

                    // get default touchscreen behavior
                    switch (Utilities.GetTouchscreenMode())
                    {
                        // user has requested ENABLED touch mode, always show as touchscreen
                        case Utilities.TouchscreenMode.On:
                            application.IsTouchscreenMode = true;
                            break;
                        // user has requested DISABLED touch mode, always show in mouse only
                        case Utilities.TouchscreenMode.Off:
                            application.IsTouchscreenMode = false;
                            break;
                        // user has requested automatic detection, if a touch device is detected switch
                        // mark as a touch device and show touch screen controls
                        case Utilities.TouchscreenMode.Auto:
                            // Auto mode is true when at least one tablet device reports type
                            // Touch; a device of any other type alone leaves mouse mode.
                            application.IsTouchscreenMode = Tablet.TabletDevices.Cast<TabletDevice>().Any(tabletDevice => tabletDevice.Type == TabletDeviceType.Touch);
                            break;
                    }

                    // Run blocks until the application shuts down; Cleanup then releases the
                    // single-instance registration.
                    application.Run();
                    SingleInstance<App>.Cleanup();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error at application startup. Contact your local support for assistance. " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes every .csv file in the bulk load folder. The whole loop sits in one try, so the
        /// first failure, such as a missing folder or a locked file, stops the remaining deletes
        /// and is ignored.
        /// </summary>
        private static void ClearBulkLoadData()
        {
            // Cleanup any files left over
            try
            {
                var bulklDir = new DirectoryInfo(@"C:\DSM\BulkLoadFiles\");
                foreach (var file in bulklDir.GetFiles("*.csv"))
                {
                    file.Delete();
                }
            }
            catch
            {
                //Do nothing on failure.
            }
        }
        /// <summary>
        /// Starts DelayAndRepeatActionWork on a thread-pool thread through the delegate's
        /// BeginInvoke and returns at once, so the caller keeps running while the work waits and
        /// retries. The delegate is passed as async state so the completion callback can end the
        /// call on it.
        /// </summary>
        private static void DelayAndRepeatAction<TR>(Func<TR> action, Action<TR> complete, int delayInMilliseconds)
            where TR : class
        {
            Action<Func<TR>, Action<TR>, int> workAction = DelayAndRepeatActionWork;
            var odt = new Action(() => DelayAndRepeatActionWork(action, complete, delayInMilliseconds));
            odt.BeginInvoke(DelayAndRepeatActionComplete, odt);
        }

        /// <summary>
        /// Completion callback for the BeginInvoke call; it recovers the delegate from AsyncState
        /// and ends the asynchronous call.
        /// </summary>
        private static void DelayAndRepeatActionComplete(IAsyncResult ar)
        {
            var action = ar.AsyncState as Action;
            action?.EndInvoke( ar );
        }

        /// <summary>
        /// Runs on the pool thread. Each attempt sleeps for the delay, then runs the action on the
        /// UI dispatcher at ApplicationIdle priority, blocking until it returns. A null result
        /// counts as failure and causes another attempt; TR is constrained to a class so null can
        /// serve as that signal. After success, complete runs on the dispatcher with the result;
        /// after three failures an exception is thrown on the dispatcher.
        /// </summary>
        private static void DelayAndRepeatActionWork<TR>(Func<TR> action, Action<TR> complete, int delayInMilliseconds)
            where TR : class
        {
            TR result = default(TR);
            
            // The pre-increment test yields retryCount 1, 2 and 3, so exactly three attempts; with
            // the 3000 ms delay used at startup that is about nine seconds of waiting in total
            // before giving up.
            for (int retryCount = 0; ++retryCount <= 3;)
            {
                // Exceptions from the action are logged and turned into null, so a throwing
                // attempt is retried instead of escaping onto the pool thread.
                Func<TR> safeAction = () =>
                {
                    try
                    {
                        return action.Invoke();
                    }
                    catch(Exception e)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>()?.Error("Unable to initializer application", e);
                        return default(TR);
                    }                    
                };

                Thread.Sleep(delayInMilliseconds);
                // ApplicationIdle lets the dispatcher finish higher-priority work, such as input,
                // layout and rendering, before the action runs.
                result = Current.Dispatcher.Invoke(safeAction, DispatcherPriority.ApplicationIdle);
                if (result != null)
                    break;
            }

            if (result != null)
                Current.Dispatcher.Invoke(complete, DispatcherPriority.ApplicationIdle, result);
            else
            {
                Current.Dispatcher.Invoke(() =>
                {
                    throw new Exception("Application was unable to correctly initialize.");
                }, DispatcherPriority.ApplicationIdle);    
            }
        }

        /// <summary>
        /// The EULA counts as accepted only when the marker file exists and has some content; an
        /// empty file is treated as not accepted.
        /// </summary>
        private static bool EULAMarkerExists()
        {
            var filePath = StaticUtilities.LocalUserAppDataSetupPath + "\\EULAMarker.txt";
            return File.Exists(filePath) && File.ReadAllText(filePath) != "";
        }

        private static void MarkEULAAccepted()
        {
            // Creates or overwrites the marker file with non-empty text, which is all
            // EULAMarkerExists checks for.
            var sw = new StreamWriter(StaticUtilities.LocalUserAppDataSetupPath + "\\EULAMarker.txt");
            sw.Write("Accepted");
            sw.Close();
        }

        /// <summary>
        /// The recognised tooltip race is marked handled so the application keeps running; any
        /// other exception is logged and shuts the application down. The logger lookup uses ?. so a
        /// missing logger only skips logging.
        /// </summary>
        private static void OnDispatcherUnhandledException(object sender,
            DispatcherUnhandledExceptionEventArgs e)
        {
            if (IsTooltipPopupRaceException(e.Exception))
            {
                ServiceLocator.Current.GetInstance<ILogger>()?.Warn(
                    "Suppressed non-fatal tray-icon tooltip popup race condition.", e.Exception);
                e.Handled = true;
                return;
            }

            ServiceLocator.Current.GetInstance<ILogger>()?.Error("Unhandled exception has occured", e.Exception);
            Current.Shutdown();
        }

        /// <summary>
        /// Identifies the known non-fatal tray icon tooltip race condition raised during composition
        /// rendering. Suppressed to avoid shutting the application down for a cosmetic tooltip-only failure.
        /// </summary>
        private static bool IsTooltipPopupRaceException(Exception ex)
        {
            // All four conditions must hold; a null stack trace yields false, and the substring
            // searches are ordinal, so they are case-sensitive.
            return ex is ArgumentException
                && ex.StackTrace != null
                && ex.StackTrace.IndexOf("TaskbarIcon.OnToolTipChange", StringComparison.Ordinal) >= 0
                && ex.StackTrace.IndexOf("CompositionTarget", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Runs from Main before Run, so the container, AutoMapper configuration, converter
        /// namespaces and reference data are ready before Startup fires and any window is created.
        /// The exception handler is attached last.
        /// </summary>
        public App()
        {
            DispatcherHelper.Initialize();

            IocContainer.InitializeContainer(Utilities.IsDirectUser());
            
            // inititialize AutoMapper
            AutoMapperEvnovikConfig.Configure();
            AutoMapperSyncConfig.Configure();
            DevicesMapping.Register();

            // add datatype conversion support for quick converter
            EquationTokenizer.AddNamespace(typeof(System.Object));                      // for IGeneric Value Converter
            EquationTokenizer.AddNamespace(typeof(Visibility));                         // for Visibility enumerations
            EquationTokenizer.AddNamespace(typeof(ServiceDocumentStatus) );              // for Service Document enusmerations

            // populate reference data and initialize
            ReferenceData.Init();

            // capture application exceptions
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }
        /// <summary>
        /// True only when the DebugMode setting parses as boolean true, e.g. "true" or "True"; a
        /// missing or unparsable value gives false.
        /// </summary>
        public static bool DebugMode
        {
            get
            {
                bool enabled;
                return Boolean.TryParse(ConfigurationManager.AppSettings["DebugMode"], out enabled) && enabled;
            }
        }

        private bool _isTouchscreenMode;
        /// <summary>
        /// Setting this always reloads the signature template dictionary, even when the value is
        /// unchanged, so the loaded templates match the current mode.
        /// </summary>
        public bool IsTouchscreenMode
        {
            get => _isTouchscreenMode;
            set
            {
                _isTouchscreenMode = value;
                SwapResourceDictionary("/BELDAVIK.WPF.Core;component/DataTemplates/CaptureSignatureTemplate");
            }
        }

        /// <summary>
        /// Null until the main window view model has initialized; assigned in the completion step
        /// of Application_Startup.
        /// </summary>
        private Action ShowWindow { get; set; }


        /// <summary>
        /// Before the main window is ready ShowWindow is null and nothing is shown, but true is
        /// still returned.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            ShowWindow?.Invoke();
            return true;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Overrides the default Language of every FrameworkElement with the current culture,
            // so bindings format numbers and dates by the user's regional settings instead of
            // WPF's en-US default.
            FrameworkElement.LanguageProperty.OverrideMetadata(
              typeof(FrameworkElement),
              new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name)));

            try
            {
                ServiceLocator.Current.GetInstance<ILogger>()?.Info($"Starting TD {System.Reflection.Assembly.GetExecutingAssembly().GetName().Version}");
                // A 1×1 transparent, borderless window kept out of the taskbar; it is shown after
                // the EULA check and closed only by completeAction once the main window is up.
                var wpfBugWindow = new Window
                {
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    WindowStyle = WindowStyle.None,
                    Top = 0,
                    Left = 0,
                    Width = 1,
                    Height = 1,
                    ShowInTaskbar = false
                };

                // User files are copied, and leftover bulk load CSVs cleared, only when the user
                // files are not yet installed.
                if (!UserFiles.UserFilesInstalled())
                {
                    UserFiles.CopyUserFilesToUserData();
                    ClearBulkLoadData();
                }

                // check for EULA  
                if (!EULAMarkerExists())
                {
                    // The EULA dialog is modal; if the user does not accept, a message is shown
                    // and Environment.Exit ends the process at once with code 0. Acceptance writes
                    // the marker so later starts skip the dialog.
                    var eulaModel = new EULAViewModel("default", ServiceTools.DSM, false);
                    WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.EULA, eulaModel);
                    if (!eulaModel.AcceptEULA)
                    {
                        WPFMessageManager.Instance.DisplayMessage(DSMUtilities.Localization.TranslationSupport.GetText("MSGBOX_EULA_STARTUP"), string.Empty);
                        Environment.Exit(0);
                    }
                    else
                    {
                        MarkEULAAccepted();
                    }
                }

                wpfBugWindow.Show();

                // Runs on the dispatcher through DelayAndRepeatAction. On failure the partly built
                // view model is disposed and the exception rethrown, so the retry wrapper logs it,
                // returns null, and the next attempt builds a fresh view model.
                Func<MainWindowViewModel> mainWindowAction = () =>
                {
                    MainWindowViewModel mainWindowViewModel = null;
                    try
                    {
                        mainWindowViewModel = new MainWindowViewModel();
                        mainWindowViewModel.Initialize();
                        WPFWindowManager.Instance.ShowWindow(DSMViewList.MainWindow, mainWindowViewModel, true);
                        return mainWindowViewModel;
                    }
                    catch(Exception ar)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>()?.Error("Unable to start application", ar);
                        mainWindowViewModel?.Dispose();
                        throw;
                    }
                };

                // Runs on the dispatcher once creation succeeds: it lets later launches reshow
                // this window, starts both notification checks, ties the view model's disposal to
                // application exit and closes the placeholder window.
                Action<MainWindowViewModel> completeAction = (vm) =>
                {
                    ShowWindow = () => WPFWindowManager.Instance.ShowWindow(vm);
                    vm.InitPatchNotifications(3600000);
                    vm.InitToolPatchNotifications(3600000);
                    Exit += (o, args) => vm.Dispose();
                    wpfBugWindow.Close();
                };

                // Wait 3 seconds (give WPF application the chance to wire up to its new dispatcher and fully startup), 
                // then display the main window. 
                DelayAndRepeatAction(mainWindowAction, completeAction, 3000);
            }
            catch(Exception ai)
            {
                // Catches only exceptions thrown synchronously in this method;
                // DelayAndRepeatAction returns immediately, so failures in the delayed main window
                // work never reach here.
                ServiceLocator.Current.GetInstance<ILogger>()?.Error("Leaving application", ai);
            }
        }

        /// <summary>
        /// Replaces the merged dictionary whose Source contains resourceName (case-insensitive)
        /// with the touchscreen or standard version at the same index, keeping its lookup
        /// precedence among the merged dictionaries. If none matches, the index stays 0 and the new
        /// dictionary is inserted first. Example: with touch mode on, the name gets
        /// "Touchscreen.xaml" appended; otherwise ".xaml".
        /// </summary>
        void SwapResourceDictionary(string resourceName)
        {
            int resourceDictionaryIndex = 0;
            var currentResourceDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source.OriginalString.Contains(resourceName, StringComparison.OrdinalIgnoreCase));
            if (currentResourceDictionary != null)
            {
                resourceDictionaryIndex = Application.Current.Resources.MergedDictionaries.IndexOf(currentResourceDictionary);
                Application.Current.Resources.MergedDictionaries.RemoveAt(resourceDictionaryIndex);
            }
            var resourceDictionary = new ResourceDictionary { Source = new Uri(_isTouchscreenMode ? resourceName + "Touchscreen.xaml" : resourceName + ".xaml", UriKind.RelativeOrAbsolute) };
            Application.Current.Resources.MergedDictionaries.Insert(resourceDictionaryIndex, resourceDictionary);
        }
        private static string UniqueKey
        {
            get
            {
                return ConfigurationManager.AppSettings["UniqueId"];
            }
        }

    }
}
