/*
 * Runs a multi-document generation wizard with a configuration screen and a generation list
 * screen, which the static factory adds in that order. The current index and screen are kept
 * together in CurrentScreen. Moving next or previous goes through ManageScreen, which first reads
 * the configuration from the screen being left, then moves the completion-event subscription to
 * the new screen, and then sets CurrentScreen so bound navigation state refreshes. While documents
 * are generating, the list screen sets LockButtons, which disables moving and closing.
 * Per-document configurations come from the master configuration, looked up by each document
 * type's system name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// This is the main ViewModel of the wizard that is (or wants to be) multi document generator.
    /// </summary>
    public class MultiDocumentGeneraionWizardViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Pairs the screen index with the screen. Until ManageScreen(0) runs, it holds the default
        /// pair: Key 0 and a null Value.
        /// </summary>
        private KeyValuePair<int, WizardBaseScreen> _currentScreen;
        private bool _lockButtons;

        /// <summary>
        /// Instantiate the wizard and add the default configuration screen into the wizard.
        /// </summary>
        /// <param name="selectedServiceDocuments">Selected documents</param>
        /// <param name="isSapEnabled">Information about the enabling of integration with Sap system</param>
        /// <returns>Specific instance of the wizard</returns>
        public static MultiDocumentGeneraionWizardViewModel InitializeDocumentGeneraionWizard(
            IEnumerable<IServiceDocumentQueue> selectedServiceDocuments, bool isSapEnabled)
        {
            // Materialized once so the constructor and both screens receive the same list, and the
            // caller's sequence is enumerated only once.
            var selectedDocuments = selectedServiceDocuments.ToList();
            var wizard = new MultiDocumentGeneraionWizardViewModel(selectedDocuments, isSapEnabled);
            wizard.Screens.Add(ConfigurationViewModel.InitializeScreen(wizard, wizard.Configuration,
                wizard.ServiceDocumentConfigurations, selectedDocuments));

            var screenWizard = DocumentGenerationListViewModel.InitializeDocumentGenerationListViewModel(wizard,
                wizard.ServiceDocumentConfigurations, selectedDocuments, wizard.Configuration, isSapEnabled);

            // The argument is the generation-started flag. LockButtons only notifies itself, so
            // the dependent navigation properties are re-raised here.
            screenWizard.DocumentGenerationStartedChanged += (sender, e) =>
            {
                wizard.LockButtons = e;
                wizard.RaiseAfterDocumentGenerationStatusChanged();
            };

            wizard.Screens.Add(screenWizard);

            // show the default configuration
            wizard.ManageScreen(0);
            // The wizard exposes the list screen's own command instances, so its buttons run the
            // same generate and print logic as that screen.
            wizard.GenerateDocumentsCommand = screenWizard.GenerateReportsCommand;
            wizard.PrintSelectedDocumentsCommand = screenWizard.PrintSelectedDocumentsCommand;
            return wizard;
        }

        private MultiDocumentGeneraionWizardViewModel(IEnumerable<IServiceDocumentQueue> selectedServiceDocuments,
            bool isSapEnabled)
        {
            IsSapEnabled = isSapEnabled;
            Screens = new List<WizardBaseScreen>();
            Configuration = GenerationConfiguration.Default();
            DocumentsToGenerate = new List<IServiceDocumentQueue>(selectedServiceDocuments);
            // The source is an iterator and is not stored as a list. Each enumeration repeats the
            // grouping and master lookups and creates new ServiceDocumentConfiguration objects.
            ServiceDocumentConfigurations = LoadServiceDocumentsConfiguration(DocumentsToGenerate);
            // The can-execute delegate reads CloseButtonEnabled, so closing follows LockButtons.
            // The move commands have no such delegate because MoveNext and MovePrevious check
            // their guards themselves.
            CloseCommand = new DelegateCommand(Close, () => CloseButtonEnabled);
            MovePreviousCommand = new DelegateCommand(MovePrevious);
            MoveNextCommand = new DelegateCommand(MoveNext);
            CurrentScreen = new KeyValuePair<int, WizardBaseScreen>();
        }

        /// <summary>
        /// This method closes the window of the wizard.
        /// </summary>
        private void Close()
        {
            // Subscribers are notified before the window manager closes the window.
            OnWizardClosed();
            WPFWindowManager.Instance.CloseWindow(this);
        }

        /// <summary>
        /// Collect the current configuration from the screen. Only screens that implement the 'IHasConfiguration'
        /// interface supports this feature.
        /// </summary>
        private void CollectConfigurationFromScreen()
        {
            if (CurrentScreen.Value is IHasConfiguration configurationScreen)
            {
                // Replaces the whole configuration. Screens without IHasConfiguration leave the
                // previous value in place.
                Configuration = configurationScreen.GetConfiguration();
            }
        }

        private void CurrentScreenOnScreenCompletedChanged(object sender, System.EventArgs eventArgs)
        {
            // CanMoveNext depends on the current screen's ScreenCompleted, so the navigation state
            // is refreshed whenever that changes.
            RaisePropertyChanged(nameof(CanMoveNext));
            RaisePropertyChanged(nameof(CanMovePrevious));
            RaisePropertyChanged(nameof(CloseButtonEnabled));
        }

        private IEnumerable<ServiceDocumentConfiguration> LoadServiceDocumentsConfiguration(
            IEnumerable<IServiceDocumentQueue> selectedDocuments)
        {
            // Example: documents of types A, A and B form two groups, in order of first
            // appearance. That means two master lookups and three yielded configurations.
            var groupSelected = selectedDocuments.GroupBy(document => document.ServiceDocumentType.SystemName)
                .Select(g => new { ReportType = g.Key, Documents = g });

            foreach (var documentByType in groupSelected)
            {
                var config = ServiceDocumentConfigMgr.MasterConfiguration[documentByType.ReportType];
                // A ServiceTool of "DocGenerator" selects the docgenerator folder. The same test
                // is passed as the constructor's last argument.
                var relativePathToConfig = config.ServiceTool.Equals("DocGenerator") ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath : ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
                var configurationDirectory = Path.Combine(relativePathToConfig, config.Name);
                foreach (var document in documentByType.Documents)
                    yield return new ServiceDocumentConfiguration(document, config.Configuration.MasterFileName, configurationDirectory, config.Name, config.ServiceTool.Equals("DocGenerator"));
            }
        }

        private void ManageScreen(int newScreenIndex)
        {
            // Must run before CurrentScreen changes, while its Value is still the screen being
            // left. On the first call Value is null, so the default configuration stays.
            CollectConfigurationFromScreen();
            // An index outside Screens throws. The guards in MoveNext and MovePrevious keep
            // callers in range.
            var newScreen = Screens[newScreenIndex];
            // Only the displayed screen stays subscribed, so a hidden screen's completion changes
            // cannot alter navigation.
            ManageScreenEvents(newScreen, CurrentScreen.Value);
            CurrentScreen = new KeyValuePair<int, WizardBaseScreen>(newScreenIndex, newScreen);
        }

        private void ManageScreenEvents(WizardBaseScreen newScreen, WizardBaseScreen currentScreen)
        {
            if (currentScreen != null)
            {
                currentScreen.ScreenCompletedChanged -= CurrentScreenOnScreenCompletedChanged;
            }

            newScreen.ScreenCompletedChanged += CurrentScreenOnScreenCompletedChanged;
        }

        private void MoveNext()
        {
            if (!CanMoveNext)
            {
                return;
            }

            // With two screens at Key 0, this moves to 1 only if screen 0 is completed and the
            // buttons are unlocked. At Key 1, CanMoveNext is false because Key equals Count - 1.
            ManageScreen(CurrentScreen.Key + 1);
        }

        private void MovePrevious()
        {
            if (!CanMovePrevious)
            {
                return;
            }

            // At Key 0, CanMovePrevious is false, so the index never becomes negative.
            ManageScreen(CurrentScreen.Key - 1);
        }

        /// <summary>
        /// Raise the property change notifications of the navigation state.
        /// </summary>
        private void RaiseAfterDocumentGenerationStatusChanged()
        {
            RaisePropertyChanged(nameof(CloseButtonEnabled));
            RaisePropertyChanged(nameof(CanMoveNext));
            RaisePropertyChanged(nameof(CanMovePrevious));
        }

        public bool CanMoveNext
        {
            get
            {
                // The last screen has no next screen. A lock also blocks moving, whatever the
                // completion state.
                if(CurrentScreen.Key >= Screens.Count - 1 || LockButtons)
                    return false;
                // A null current screen counts as not completed.
                return CurrentScreen.Value?.ScreenCompleted ?? false;
            }
        }

        public bool CanMovePrevious => CurrentScreen.Key > 0 && !LockButtons;

        public bool CloseButtonEnabled => !LockButtons;

        public DelegateCommand CloseCommand { get; private set; }

        private GenerationConfiguration Configuration { get; set; }

        /// <summary>
        /// Current screen in the wizard.
        /// </summary>
        public KeyValuePair<int, WizardBaseScreen> CurrentScreen
        {
            get => _currentScreen;
            set
            {
                _currentScreen = value;
                RaisePropertyChanged(nameof(CurrentScreen));
                // The generate and print actions are visible only while the list screen is
                // displayed.
                RaisePropertyChanged(nameof(DocumentGenerationAndPrintVisible));
                RaisePropertyChanged(nameof(CanMoveNext));
                RaisePropertyChanged(nameof(CanMovePrevious));
            }
        }

        public bool DocumentGenerationAndPrintVisible => CurrentScreen.Value is DocumentGenerationListViewModel;

        public bool LockButtons
        {
            get => _lockButtons;
            set
            {
                // Dependent properties such as CanMoveNext are not raised here; the
                // generation-started handler raises them.
                _lockButtons = value;
                RaisePropertyChanged(nameof(LockButtons));
            }
        }

        public IEnumerable<IServiceDocumentQueue> DocumentsToGenerate { get; }

        /// <summary>
        /// Provide actions related to the 'Generate selected documents' command.
        /// </summary>
        public ICommand GenerateDocumentsCommand { get; private set; }

        /// <summary>
        /// Property that provides information about the enabling of integration with Sap system.
        /// </summary>
        public bool IsSapEnabled { get; }

        public DelegateCommand MoveNextCommand { get; private set; }

        public DelegateCommand MovePreviousCommand { get; private set; }

        /// <summary>
        /// Provide actions related to the 'Print selected documents' command.
        /// </summary>
        public ICommand PrintSelectedDocumentsCommand { get; private set; }

        /// <summary>
        /// List of all available screens in the wizard.
        /// </summary>
        public List<WizardBaseScreen> Screens
        {
            get;
            set;
        }

        /// <summary>
        /// List of all available documents, for which the generation could be processes
        /// </summary>
        public IEnumerable<ServiceDocumentConfiguration> ServiceDocumentConfigurations { get; }

        /// <summary>
        /// This event is triggered if the wizard is closed (by Close Button).
        /// </summary>
        public event EventHandler WizardClosed;

        protected virtual void OnWizardClosed()
        {
            // The null-conditional call skips invocation when nothing has subscribed.
            WizardClosed?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
