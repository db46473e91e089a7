/*
 * Runs the multi-step wizard that fills in, confirms and submits the confirmation of one work
 * assignment. The constructor builds five step view models around the shared Assignment and
 * Confirmation objects, restores the generated-document flags from saved attachments, and sets up
 * Rx subscriptions that keep step validity, the busy state, SaveOnClose and the read-only flags in
 * step with each other. The commands chain together: GenerateCsa produces the confirmation PDF,
 * updates device and contact data and then runs SaveProgress, whose callback moves the wizard on;
 * Finish runs the registered workflow and then saves and closes. A deletion event for the locked
 * assignment freezes every step and shows a dialog.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Castle.Core.Logging;
using BELDAVIK.Core;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.Core;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;
using BELDAVIK.EVNOVIK.Features.AutomaticLead;
using BELDAVIK.EVNOVIK.Features.Contact;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using BELDAVIK.EVNOVIK.Workflow;
using BELDAVIK.Leads;
using BELDAVIK.Leads.ViewModel;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.CrystalReportsViewer;
using BELDAVIK.WPF.Navigation;
using DSMUtilities;
using DSMUtilities.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Service.Proxy;
using MahApps.Metro.IconPacks;
using Microsoft.Practices.ServiceLocation;
using AlertAction = BELDAVIK.EVNOVIK.Core.WPF.AlertAction;
using AlertManager = BELDAVIK.EVNOVIK.Core.WPF.AlertManager;
using LockedAssignment = BELDAVIK.WPF.Core.Common.LockedAssignment;
using Utilities = DSMUtilities.Utilities;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard
{
    /// <summary>
    /// Wizard state for one WorkAssignment. The computed Can* flags gate the commands, and because
    /// they are computed, each setter whose value they read raises PropertyChanged for them
    /// explicitly.
    /// </summary>
    public class AssignmentWizardViewModel : WizardViewModel
    {
        /// <summary>
        /// Service proxy used both to re-read the stored assignment during a save and to write the
        /// updated assignment back.
        /// </summary>
        private readonly IProxy<IAssignmentProcess> _assignmentProxy;
        /// <summary>
        /// Kept so its bindings can be refreshed after a successful save; the Assignment and
        /// Confirmation properties are read from it once, in the constructor.
        /// </summary>
        private readonly WorkAssignment _workAssignment;

        #region Commands

        private ICommand _closeWindowFromPopup;
        private ICommand _exit;
        private ICommand _bindLockedAssignmentValues;
        private ICommand _clearLockedAssignmentValues;
        private ICommand _saveProgress;
        private ICommand _previewCsa;
        private ICommand _generateCsa;
        private ICommand _createSalesLead;
        private ICommand _createAutomaticSalesLead;
        private ICommand _createTestSampleLead;

        public ICommand CloseWindowFromPopup
        {
            get { return _closeWindowFromPopup; }
            private set
            {
                // The equality guard skips PropertyChanged when the same command instance is
                // assigned again; every command property below follows the same pattern.
                if (Equals(_closeWindowFromPopup, value)) return;
                _closeWindowFromPopup = value;
                RaisePropertyChanged(nameof(CloseWindowFromPopup));
            }
        }

        public ICommand Exit
        {
            get { return _exit; }
            private set
            {
                if (Equals(_exit, value)) return;
                _exit = value;
                RaisePropertyChanged(nameof(Exit));
            }
        }

        public ICommand BindLockedAssignmentValues
        {
            get { return _bindLockedAssignmentValues; }
            private set
            {
                if (Equals(_bindLockedAssignmentValues, value)) return;
                _bindLockedAssignmentValues = value;
                RaisePropertyChanged(nameof(BindLockedAssignmentValues));
            }
        }

        public ICommand ClearLockedAssignmentValues
        {
            get { return _clearLockedAssignmentValues; }
            private set
            {
                if (Equals(_clearLockedAssignmentValues, value)) return;
                _clearLockedAssignmentValues = value;
                RaisePropertyChanged(nameof(ClearLockedAssignmentValues));
            }
        }

        public ICommand SaveProgress
        {
            get { return _saveProgress; }
            private set
            {
                if (Equals(_saveProgress, value)) return;
                _saveProgress = value;
                RaisePropertyChanged(nameof(SaveProgress));
            }
        }

        public ICommand PreviewCsa
        {
            get { return _previewCsa; }
            private set
            {
                if (Equals(_previewCsa, value)) return;
                _previewCsa = value;
                RaisePropertyChanged(nameof(PreviewCsa));
            }
        }

        public ICommand GenerateCsa
        {
            get { return _generateCsa; }
            private set
            {
                if (Equals(_generateCsa, value)) return;
                _generateCsa = value;
                RaisePropertyChanged(nameof(GenerateCsa));
            }
        }

        public ICommand CreateSalesLead
        {
            get { return _createSalesLead; }
            private set
            {
                if (Equals(_createSalesLead, value)) return;
                _createSalesLead = value;
                RaisePropertyChanged(nameof(CreateSalesLead));
            }
        }

        public ICommand CreateAutomaticSalesLead
        {
            get { return _createAutomaticSalesLead; }
            private set
            {
                if (Equals(_createAutomaticSalesLead, value)) return;
                _createAutomaticSalesLead = value;
                // Uses a literal property name rather than nameof, so renaming this property also
                // needs this string changed.
                RaisePropertyChanged("CreateAutomaticSalesLead");
            }
        }

        public ICommand CreateTestSampleLead
        {
            get { return _createTestSampleLead; }
            private set
            {
                if (Equals(_createTestSampleLead, value)) return;
                _createTestSampleLead = value;
                RaisePropertyChanged("CreateTestSampleLead");
            }
        }
        #endregion

        #region Computed

        /// <summary>
        /// Preview needs the summary, devices and confirmation steps to be valid and the assignment
        /// not to be deleted; the cover letter step plays no part here.
        /// </summary>
        public bool CanPreviewCsa => SummaryStep.IsValid && DevicesStep.IsValid && ConfirmationStep.IsValid &&
                                     !IsDeleted;

        /// <summary>
        /// Adds signature handling on top of the preview rules and turns false once a CSA exists,
        /// so generation is offered only once unless IsCsaGenerated is reset.
        /// </summary>
        public bool CanGenerateCsa => CanPreviewCsa && ConfirmationStep.AreSignaturesHandled && !IsCsaGenerated &&
                                      !IsDeleted;

        /// <summary>
        /// The cover page can only be previewed after the CSA has been generated, because it builds
        /// on the preview rules plus IsCsaGenerated.
        /// </summary>
        public bool CanPreviewCoverPage => CanPreviewCsa && IsCsaGenerated && !IsDeleted;

        /// <summary>
        /// The last link in the chain: preview rules, a generated CSA, handled cover letter
        /// signatures and no cover letter generated yet.
        /// </summary>
        public bool CanGenerateCoverPage => CanPreviewCoverPage && CoverLetterStep.AreSignaturesHandled &&
                                            !IsCoverLetterGenerated && !IsDeleted;

        /// <summary>
        /// Reads a per-user setting on every access. A missing or non-boolean value makes TryParse
        /// fail and leaves the out value false, so the feature stays off by default.
        /// </summary>
        public bool CanUseSalesLead
        {
            get
            {
                bool canUseSalesLead;
                bool.TryParse(Utilities.GetViewAttributeFromDrm(Utilities.GetDsmUserName(), ServiceTools.EVNOVIK,
                    "SAP Settings", "Setting3"), out canUseSalesLead);
                return canUseSalesLead;
            }
        }

        /// <summary>
        /// Both the manual and the automatic sales lead commands use this gate: the user setting, a
        /// non-blank confirmation and no deletion.
        /// </summary>
        public bool CanCreateSalesLead => CanUseSalesLead && !Confirmation.IsBlank && !IsDeleted;

        /// <summary>
        /// Same pattern as CanUseSalesLead but with a different setting name; it is read again on
        /// every get.
        /// </summary>
        public bool CanUseTestSampleLead
        {
            get
            {
                bool canUseTestSampleLead;
                bool.TryParse(Utilities.GetViewAttributeFromDrm(Utilities.GetDsmUserName(), ServiceTools.EVNOVIK,
                    "SAP Settings", "Setting5"), out canUseTestSampleLead);
                return canUseTestSampleLead;
            }
        }

        public bool CanCreateTestSampleLead => CanUseTestSampleLead && !Confirmation.IsBlank && !IsDeleted;
        /// <summary>
        /// Uses Hidden rather than Collapsed, so the bound element keeps its layout space when it
        /// is not shown.
        /// </summary>
        public Visibility CanSeeTestSampleLead => CanCreateTestSampleLead ? Visibility.Visible : Visibility.Hidden;
        #endregion

        /// <summary>
        /// The order of calls matters: InitState creates the step view models that
        /// SubscribeToChanges observes, so subscribing first would attach to null steps.
        /// </summary>
        public AssignmentWizardViewModel(WorkAssignment workAssignment)
        {
            // This is a static flag shared by every wizard instance, and each new wizard resets it
            // to false.
            IsConfirmationDeleted = false;
            // A dedicated assignment proxy is created per wizard and used by SaveProgress for both
            // the lookup call and the update call.
            _assignmentProxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            UsedSerialNumbers = new List<SSTSerialNumberPair>();
            _workAssignment = workAssignment;
            Title = "Wizard";

            Assignment = workAssignment.Assignment;
            Confirmation = workAssignment.Confirmation;

            InitCommands();
            InitState();
            SubscribeToChanges();

            // The handler is attached to a static event here and detached in Cleanup; without that
            // detach, the static event would keep this view model reachable after the view closes.
            LockedAssignment.DeletionOccured += LockedAssignment_DeletionOccured;
        }


        /// <summary>
        /// When no customer signature is required, the signature reason code is "99" and the
        /// assignment is marked complete, the cover letter must also be generated. Otherwise a
        /// generated CSA is enough. For example, if IsAssignmentComplete is null, the first rule
        /// does not apply and only IsCsaGenerated and !IsDeleted count.
        /// </summary>
        public override bool CanFinish
        {
            get
            {
                if (Confirmation.IsCustomerSignatureRequired == false && 
                    Confirmation.CustomerSignatureReason != null &&
                    Confirmation.CustomerSignatureReason.Code == "99" && 
                    Confirmation.IsAssignmentComplete != null &&
                    (bool) Confirmation.IsAssignmentComplete)
                    return IsCsaGenerated && IsCoverLetterGenerated && !IsDeleted;
                return IsCsaGenerated && !IsDeleted;
            }
        }

        /// <summary>
        /// Runs for every deletion raised on the static LockedAssignment. It acts only when the
        /// identifier matches this assignment and the confirmation status code is N or I. The
        /// IsDeleted check stops a second event from running it again.
        /// </summary>
        private void LockedAssignment_DeletionOccured(object sender, string e)
        {
            if (Assignment.CSAAssignmentIdentifier == e && !IsDeleted)
                if (Confirmation.Status.Code == "N" || Confirmation.Status.Code == "I")
                {
                    // Setting IsDeleted re-raises every Can* flag so the bound commands turn off.
                    // The read-only flags are also set directly below, because if IsConfirmed was
                    // already true, assigning it again fires no change and so no subscription.
                    IsDeleted = true;
                    IsConfirmed = true;

                    SummaryStep.IsReadOnly = true;
                    ConfirmationStep.IsReadOnly = true;
                    DevicesStep.IsReadOnly = true;
                    DevicesStep.DeviceVms.ForEach(vm =>
                    {
                        vm.IsReadOnly = true;
                        vm.ServicesVm.IsReadOnly = true;
                        vm.SparePartsVm.IsReadOnly = true;
                        vm.LegalForTradeVm.IsReadOnly = true;
                        vm.BreakFixDetailVm.IsReadOnly = true;
                    });
                    // With SaveOnClose cleared, the CloseView guard lets the window close without
                    // prompting for a save.
                    SaveOnClose = false;
                    // The window must be created on the UI thread, so it goes through the
                    // application dispatcher. Invoke blocks the thread that raised the event until
                    // the modal dialog is closed.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Window assignmentDeletedWindow = new AssignmentDeletedWindow();
                        // The owner is the window currently showing the assignment wizard view, so
                        // the dialog stays in front of it.
                        assignmentDeletedWindow.Owner = WPFWindowManager.Instance
                            .GetCurrentWindowFromView(EVNOVIKViewList.AssignmentWizard);
                        assignmentDeletedWindow.ShowDialog();
                    });
                }
        }

        /// <summary>
        /// Looks up a stored per-user date on every access, keyed by the user name and the last
        /// server connection value; nothing here caches the result.
        /// </summary>
        public DateTime LastUpdateDate
        {
            get
            {
                var userName = Utilities.GetDsmUserName();
                var currentMachine = Utilities.LastTimeConnectedToServer;
                return UserInformationHelper.ReadUserDateParameter(userName, currentMachine);
            }
        }

        #region State
        /// <summary>
        /// Assignment and Confirmation are the same objects held by the WorkAssignment passed to
        /// the constructor; the steps and the commands change them in place.
        /// </summary>
        public IAssignment Assignment { get; }
        public WorkConfirmation Confirmation { get; }

        private SummaryStepViewModel _summaryStep;
        /// <summary>
        /// The preview and generate flags read this step's validity, so replacing the step
        /// re-raises all four of them.
        /// </summary>
        public SummaryStepViewModel SummaryStep
        {
            get { return _summaryStep; }
            private set
            {
                if (Equals(_summaryStep, value)) return;
                _summaryStep = value;
                RaisePropertyChanged(nameof(CanPreviewCsa));
                RaisePropertyChanged(nameof(CanGenerateCsa));
                RaisePropertyChanged(nameof(CanPreviewCoverPage));
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(SummaryStep));
            }
        }

        private DevicesStepViewModel _devicesStep;
        public DevicesStepViewModel DevicesStep
        {
            get { return _devicesStep; }
            private set
            {
                if (Equals(_devicesStep, value)) return;
                _devicesStep = value;
                RaisePropertyChanged(nameof(CanPreviewCsa));
                RaisePropertyChanged(nameof(CanGenerateCsa));
                RaisePropertyChanged(nameof(CanPreviewCoverPage));
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(DevicesStep));
            }
        }

        private ConfirmationStepViewModel _confirmationStep;
        public ConfirmationStepViewModel ConfirmationStep
        {
            get { return _confirmationStep; }
            private set
            {
                if (Equals(_confirmationStep, value)) return;
                _confirmationStep = value;
                RaisePropertyChanged(nameof(CanPreviewCsa));
                RaisePropertyChanged(nameof(CanGenerateCsa));
                RaisePropertyChanged(nameof(CanPreviewCoverPage));
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(ConfirmationStep));
            }
        }

        private CoverLetterStepViewModel _coverLetterStep;
        /// <summary>
        /// Only CanGenerateCoverPage reads the cover letter step, so that is the only flag
        /// re-raised here.
        /// </summary>
        public CoverLetterStepViewModel CoverLetterStep
        {
            get { return _coverLetterStep; }
            private set
            {
                if (Equals(_coverLetterStep, value)) return;
                _coverLetterStep = value;
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(CoverLetterStep));
            }
        }

        private CompletionStepViewModel _completionStep;
        public CompletionStepViewModel CompletionStep
        {
            get { return _completionStep; }
            private set
            {
                if (Equals(_completionStep, value)) return;
                _completionStep = value;
                RaisePropertyChanged(nameof(CompletionStep));
            }
        }
        /// <summary>
        /// Because it is static, all wizard instances see the same value; the constructor resets
        /// it.
        /// </summary>
        public static bool IsConfirmationDeleted { get; set; }

        private bool _saveOnClose;
        private bool _isConfirmed;
        private bool _isCsaGenerated;
        private bool _isDeleted;
        private bool _isCoverLetterGenerated;

        /// <summary>
        /// Follows Confirmation.IsChanged through a throttled subscription. While it is true,
        /// CloseView's can-execute returns false, and CloseWindowFromPopup saves before it closes.
        /// </summary>
        public bool SaveOnClose
        {
            get { return _saveOnClose; }
            set
            {
                if (Equals(_saveOnClose, value)) return;
                _saveOnClose = value;
                RaisePropertyChanged(nameof(SaveOnClose));
            }
        }

        /// <summary>
        /// A change here feeds the subscription that writes the value into Confirmation.IsConfirmed
        /// and into the read-only flag of every step and device editor.
        /// </summary>
        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set
            {
                if (Equals(_isConfirmed, value)) return;
                _isConfirmed = value;
                RaisePropertyChanged(nameof(IsConfirmed));
            }
        }

        /// <summary>
        /// Every flag and CanFinish that depends on the CSA being produced is re-raised, so buttons
        /// bound to them update at once.
        /// </summary>
        public bool IsCsaGenerated
        {
            get { return _isCsaGenerated; }
            set
            {
                if (Equals(_isCsaGenerated, value)) return;
                _isCsaGenerated = value;
                RaisePropertyChanged(nameof(CanGenerateCsa));
                RaisePropertyChanged(nameof(CanPreviewCoverPage));
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(CanFinish));
                RaisePropertyChanged(nameof(IsCsaGenerated));
            }
        }

        /// <summary>
        /// Deletion turns off every action, so all the computed flags that include !IsDeleted are
        /// re-raised, including the lead visibility.
        /// </summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (Equals(_isDeleted, value)) return;
                _isDeleted = value;
                RaisePropertyChanged(nameof(CanPreviewCsa));
                RaisePropertyChanged(nameof(CanGenerateCsa));
                RaisePropertyChanged(nameof(CanPreviewCoverPage));
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(CanCreateSalesLead));
                RaisePropertyChanged(nameof(CanCreateTestSampleLead));
                RaisePropertyChanged(nameof(CanSeeTestSampleLead));
                RaisePropertyChanged(nameof(CanFinish));
                RaisePropertyChanged(nameof(IsDeleted));
            }
        }

        /// <summary>
        /// The cover letter flag affects only cover page generation and CanFinish.
        /// </summary>
        public bool IsCoverLetterGenerated
        {
            get { return _isCoverLetterGenerated; }
            set
            {
                if (Equals(_isCoverLetterGenerated, value)) return;
                _isCoverLetterGenerated = value;
                RaisePropertyChanged(nameof(CanGenerateCoverPage));
                RaisePropertyChanged(nameof(CanFinish));
                RaisePropertyChanged(nameof(IsCoverLetterGenerated));
            }
        }

        private List<SSTSerialNumberPair> _usedSerialNumbers;

        /// <summary>
        /// Starts as an empty list set in the constructor. Assigning a different list raises the
        /// change, and the literal name must match the property.
        /// </summary>
        public List<SSTSerialNumberPair> UsedSerialNumbers
        {
            get { return _usedSerialNumbers; }
            set
            {
                if (Equals(_usedSerialNumbers, value)) return;
                _usedSerialNumbers = value;
                RaisePropertyChanged("UsedSerialNumbers");
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Unloading the view runs Cleanup, so the subscriptions and the static event handler are
        /// released together with the view.
        /// </summary>
        protected override void OnViewUnloaded()
        {
            base.OnViewUnloaded();
            Cleanup();
        }

        /// <summary>
        /// base.Cleanup runs first. The static deletion handler is then detached, and each step
        /// gets a chance to release its own resources.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            LockedAssignment.DeletionOccured -= LockedAssignment_DeletionOccured;
            Steps.ForEach(s => s.Cleanup());
        }

        #endregion

        /// <summary>
        ///     Handler for the comfirm final completion work for the warning message
        /// </summary>
        /// <returns>False to stop the saving and go back in the confirmation UI</returns>
        public async Task<bool> ShowCompletionWarning()
        {
            // This stays false, meaning "do not proceed", if none of the four branches below
            // matches; that happens only when the serviced device count is greater than the total.
            var userIsOkToCsaSigning = false;
            // Counts the services marked as serviced across all devices; for example, two devices
            // with 3 and 1 serviced services give 4.
            var totalServicesCount = DevicesStep.DeviceVms
                .Sum(device => device.ServicesVm.Services.Where(service => service.Serviced).Count());
            // True when no device has any spare part but at least one service was done. It adds an
            // extra note, an icon and an orange colour to whichever dialog is shown; otherwise
            // those three are empty or null.
            var partlyCompletedOrDeniedWithoutSpareParts =
                DevicesStep.DeviceVms.Sum(device => device.SparePartsVm.SpareParts.Count) == 0 &&
                totalServicesCount > 0;
            var partlyCompletedOrDeniedWithoutSparePartsMessage =
                partlyCompletedOrDeniedWithoutSpareParts
                    ? TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NO_SPAREPARTS")
                    : "";
            var partlyCompletedOrDeniedWithoutSparePartsIcon = partlyCompletedOrDeniedWithoutSpareParts
                ? (PackIconFontAwesomeKind?) PackIconFontAwesomeKind.AmbulanceSolid
                : null;
            var
                userMessageColorPartlyCompletedOrDeniedWithoutSpareParts =
                    partlyCompletedOrDeniedWithoutSpareParts ? (Color?) Colors.Orange : null;

            // All devices were serviced and there is at least one: a confirmation dialog is shown.
            // For example, 3 of 3 takes this branch, while 0 of 0 falls through to the later
            // branches.
            if (DevicesStep.ServicedDevicesCount == DevicesStep.TotalDevicesCount &&
                DevicesStep.ServicedDevicesCount != 0)
                userIsOkToCsaSigning = await AlertManager.Instance.DisplayValidMessage(
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_ALL"),
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_ALL_TITLE"), AlertAction.YesNo,
                    partlyCompletedOrDeniedWithoutSparePartsMessage,
                    partlyCompletedOrDeniedWithoutSparePartsIcon,
                    userMessageColorPartlyCompletedOrDeniedWithoutSpareParts,
                    "RootDialog");
            else if (DevicesStep.ServicedDevicesCount > 0 &&
                     DevicesStep.ServicedDevicesCount < DevicesStep.TotalDevicesCount)
                userIsOkToCsaSigning = await AlertManager.Instance.DisplayWarningMessage(
                    string.Format(TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NOTALL"),
                        DevicesStep.ServicedDevicesCount, DevicesStep.TotalDevicesCount),
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NOTALL_TITLE"), AlertAction.YesNo,
                    partlyCompletedOrDeniedWithoutSparePartsMessage,
                    partlyCompletedOrDeniedWithoutSparePartsIcon,
                    userMessageColorPartlyCompletedOrDeniedWithoutSpareParts,
                    "RootDialog");
            else if (DevicesStep.ServicedDevicesCount == 0 && totalServicesCount > 0)
                userIsOkToCsaSigning = await AlertManager.Instance.DisplayErrorMessage(
                    string.Format(TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NONE"),
                        DevicesStep.TotalDevicesCount),
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NONE_TITLE"), AlertAction.YesNo,
                    partlyCompletedOrDeniedWithoutSparePartsMessage,
                    partlyCompletedOrDeniedWithoutSparePartsIcon,
                    userMessageColorPartlyCompletedOrDeniedWithoutSpareParts,
                    "RootDialog");
            else if (DevicesStep.ServicedDevicesCount == 0 && totalServicesCount == 0)
                userIsOkToCsaSigning = await AlertManager.Instance.DisplayErrorMessageWithConfirmation(
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NOWORK"),
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NOWORK_TITLE"),
                    TranslationDictionary.GetText("EVNOVIK_CONFIRMATION_WARNING_NOWORK_CONFIRM"), AlertAction.YesNo,
                    "RootDialog");
            return userIsOkToCsaSigning;
        }

        /// <summary>
        /// Both close paths clear the static locked-assignment values before the window manager
        /// lets go of this view model.
        /// </summary>
        private void CloseWindow()
        {
            LockedAssignment.ClearLockedAssignmentValues();
            WPFWindowManager.Instance.CloseWindow(this);
        }

        /// <summary>
        /// Called from CloseView, which receives the closing event's arguments, so it only
        /// unregisters this view model instead of closing the window again.
        /// </summary>
        private void RemoveFromWindowManager()
        {
            LockedAssignment.ClearLockedAssignmentValues();
            WPFWindowManager.Instance.Remove(this);
        }

        #region Initialization
        private void InitState()
        {
            // The saved XML has to exist before any attachment counts. The CSA is treated as
            // generated if any attachment has type code SCSA or NCSA, and the cover letter if any
            // has SCVR or NCVR.
            if (Assignment.CSAXml != null)
            {
                IsCsaGenerated = Confirmation.Attachments.Any(x =>
                    DSMUtilities.ReferenceData.Instance.AssignmentAttachmentTypes
                        .Where(y => DocumentCategory.SCSA.ToString().Equals(y.Code) ||
                                    DocumentCategory.NCSA.ToString().Equals(y.Code))
                        .Any(y => y.Code == x.AttachmentType.Code));
                IsCoverLetterGenerated = Confirmation.Attachments.Any(x =>
                    DSMUtilities.ReferenceData.Instance.AssignmentAttachmentTypes
                        .Where(y => DocumentCategory.SCVR.ToString().Equals(y.Code) ||
                                    DocumentCategory.NCVR.ToString().Equals(y.Code))
                        .Any(y => y.Code == x.AttachmentType.Code));
            }

            // A generated CSA or a non-empty customer signature marks the confirmation as
            // confirmed. The chained assignment writes the same value to this view model and to
            // the confirmation.
            Confirmation.IsConfirmed = IsConfirmed = IsCsaGenerated ||
                                                     (Assignment.CustomerSignature != null &&
                                                      Assignment.CustomerSignature.Length != 0);

            // Each step receives this view model, so it can read the Assignment, the Confirmation
            // and the flags set above.
            SummaryStep = new SummaryStepViewModel(this);
            DevicesStep = new DevicesStepViewModel(this);
            ConfirmationStep = new ConfirmationStepViewModel(this);
            CoverLetterStep = new CoverLetterStepViewModel(this);
            CompletionStep = new CompletionStepViewModel(this);

            // The order of this collection is the wizard order; First and Last below rely on
            // Summary coming first and Completion last.
            Steps = new ObservableCollection<WizardStepViewModel>
            {
                SummaryStep,
                DevicesStep,
                ConfirmationStep,
                CoverLetterStep,
                CompletionStep
            };
            // A wizard reopened with an existing CSA goes straight to the completion step.
            CurrentStep = IsCsaGenerated ? Steps.Last() : Steps.First();
            // Reset last, so the writes made while setting flags and building the steps do not
            // count as unsaved edits that would turn SaveOnClose on.
            Confirmation.IsChanged = false;
        }

        private void SubscribeToChanges()
        {
            // Bound to the CurrentStep instance that exists when the subscription is made. Its
            // busy changes are mirrored on the wizard, marshalled to the dispatcher so UI-bound
            // IsBusy is set on the UI thread.
            Observables.Add(PropertyChangedRx.OnPropertyChanges(CurrentStep, s => s.IsBusy)
                .DistinctUntilChanged()
                .ObserveOnDispatcher()
                .Subscribe(value => IsBusy = value));

            // The start and end times are checked against each other, so a change to one re-checks
            // the other step's IsValid. The 200 ms throttle collapses fast edits into a single
            // re-check.
            Observables.Add(PropertyChangedRx.OnPropertyChanges(SummaryStep, s => s.ServiceStartTime)
                .Throttle(TimeSpan.FromMilliseconds(200))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(value => ViewModelExtensions.TriggerPropertyChanged(ConfirmationStep, step => step.IsValid)));

            // The mirror of the start-time subscription: changing the end time re-checks the
            // summary step's validity.
            Observables.Add(PropertyChangedRx.OnPropertyChanges(ConfirmationStep, s => s.ServiceEndTime)
                .Throttle(TimeSpan.FromMilliseconds(200))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(value => ViewModelExtensions.TriggerPropertyChanged(SummaryStep, step => step.IsValid)));

            // SaveOnClose follows IsChanged about 200 ms late. A save that clears IsChanged
            // therefore clears SaveOnClose only after that delay.
            Observables.Add(PropertyChangedRx.OnPropertyChanges(Confirmation, s => s.IsChanged)
                .Throttle(TimeSpan.FromMilliseconds(200))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(value => SaveOnClose = value));

            // Pushes the confirmed flag into the confirmation and locks or unlocks every step and
            // device editor. Because this runs on the task pool, a failure is logged and the busy
            // state cleared instead of reaching the caller.
            Observables.Add(PropertyChangedRx.OnPropertyChanges(this, s => s.IsConfirmed)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(value =>
                {
                    // Skips the update while the Steps collection is still empty.
                    if (Steps.Count > 0)
                    {
                        try
                        {
                            Confirmation.IsConfirmed = value;
                            SummaryStep.IsReadOnly = value;
                            ConfirmationStep.IsReadOnly = value;
                            DevicesStep.IsReadOnly = value;
                            DevicesStep.DeviceVms.ForEach(vm =>
                            {
                                vm.IsReadOnly = value;
                                vm.ServicesVm.IsReadOnly = value;
                                vm.SparePartsVm.IsReadOnly = value;
                                vm.LegalForTradeVm.IsReadOnly = value;
                                vm.BreakFixDetailVm.IsReadOnly = value;
                            });
                        }
                        catch (Exception e)
                        {
                            Logger.Error("Confirmed state could not be defined properly", e);
                            IsBusy = false;
                        }
                    }
                }));
        }

        private void InitCommands()
        {
            // The execute part only unregisters the view model. The can-execute part also hides
            // any open spare-part panel and order popup, and returns false while there are unsaved
            // changes; a deletion clears SaveOnClose first, so a deleted assignment can always
            // close.
            CloseView = new RelayCommand<CancelEventArgs>(win =>
            {
                RemoveFromWindowManager();
            }, args =>
            {
                if (IsDeleted) SaveOnClose = false;
                if (DevicesStep.SelectedDeviceVm != null && DevicesStep.SelectedDeviceVm.SparePartsVm != null)
                    DevicesStep.SelectedDeviceVm.SparePartsVm.IsVisible = false;
                if (DevicesStep.SparePartOrderVm != null)
                    DevicesStep.SparePartOrderVm.IsOpen = false;
                return !SaveOnClose;
            });

            // When there are unsaved changes, the window closes inside the save callback, so
            // closing waits for the server reply to the update.
            CloseWindowFromPopup = new RelayCommand(() =>
            {
                if (SaveOnClose)
                    SaveProgress.Execute((Action) (() =>
                    {
                        // Cleared directly because the IsChanged subscription is throttled. This
                        // way the CloseView guard, which reads this flag as the window closes,
                        // does not block the close.
                        SaveOnClose = false;
                        CloseWindow();
                    }));
                else CloseWindow();
            });

            Exit = new RelayCommand<Window>(window => window.Close());

            // Copies the confirmation's assignment and service order ids into the static
            // LockedAssignment store; ClearLockedAssignmentValues and both close paths reset them.
            BindLockedAssignmentValues = new RelayCommand(() =>
            {
                LockedAssignment.CSAAssignmentId = Confirmation.AssignmentId;
                LockedAssignment.CSAServiceOrderId = Confirmation.ServiceOrderId;
            });
            ClearLockedAssignmentValues = new RelayCommand(LockedAssignment.ClearLockedAssignmentValues);

            // Takes an optional callback that runs only in the update's completion handler;
            // GenerateCsa, Finish and the popup close chain their next steps through it. Saving is
            // allowed only when the ship-to customer is valid and the assignment is not deleted.
            SaveProgress = new RelayCommand<Action>(async callback =>
            {
                try
                {
                    BusyMessage = TranslationDictionary.GetText("COMMON_SAVING");
                    IsBusy = true;

                    if (Assignment.AssignmentStatus.Code == "N")
                    {
                        Assignment.AssignmentStatus = DSMUtilities.ReferenceData.Instance.AssignmentStatuses
                            .FirstOrDefault(x => x.Code == "I");
                        Confirmation.Status = Assignment.AssignmentStatus;
                    }

                    // The customer fields are compared and rewritten only when the confirmation
                    // has unsaved changes.
                    if (Confirmation.IsChanged)
                    {
                        IAssignment dbAssignment = null;

                        // Wraps the callback-style BeginCall in a TaskCompletionSource, so the
                        // stored assignment can be awaited before it is compared.
                        var tcs = new TaskCompletionSource<IList<IAssignment>>();
                        _assignmentProxy.BeginCall(x => x.GetAssignmentsByAssignmentIdentifier(Assignment.CSAAssignmentIdentifier),
                            result => tcs.SetResult(result));

                        var dbAssignmentResult = await tcs.Task;
                        dbAssignment = dbAssignmentResult?.FirstOrDefault();
                        // Marks the ship-to customer as updated when a stored record exists and
                        // any of name, address, city, state or postal code differs after trimming,
                        // ignoring case. For example, "Main St " and "main st" count as equal. If
                        // there is no stored record, the flag is left as it was.
                        if (
                            // NOT(Name, Address, City, State, ZipCode) = (Name, Address, City, State, ZipCode)
                            dbAssignment != null &&
                            !(string.Equals(dbAssignment.CustomerName?.Trim(),
                                Confirmation.ShipToCustomer.Name?.Trim(),
                                StringComparison.OrdinalIgnoreCase) &&
                              string.Equals(dbAssignment.CustomerAddress?.Trim(),
                                  Confirmation.ShipToCustomer.Address1?.Trim(),
                                  StringComparison.OrdinalIgnoreCase) &&
                              string.Equals(dbAssignment.CustomerCity?.Trim(),
                                  Confirmation.ShipToCustomer.City?.Trim(),
                                  StringComparison.OrdinalIgnoreCase) &&
                              string.Equals(dbAssignment.CustomerStateProvince?.Trim(),
                                  Confirmation.ShipToCustomer.StateProvince?.Trim(),
                                  StringComparison.OrdinalIgnoreCase) &&
                              string.Equals(dbAssignment.CustomerPostalCode?.Trim(),
                                  Confirmation.ShipToCustomer.PostalCode?.Trim(),
                                  StringComparison.OrdinalIgnoreCase)))
                            Confirmation.ShipToCustomer.Updated = true;

                        // Null ship-to fields are written to the assignment as empty strings.
                        Assignment.CustomerName = Confirmation.ShipToCustomer.Name ?? "";
                        Assignment.CustomerAddress = Confirmation.ShipToCustomer.Address1 ?? "";
                        Assignment.CustomerCity = Confirmation.ShipToCustomer.City ?? "";
                        Assignment.CustomerStateProvince = Confirmation.ShipToCustomer.StateProvince ?? "";
                        Assignment.CustomerPostalCode = Confirmation.ShipToCustomer.PostalCode ?? "";
                    }

                    // Stores the distinct device serial numbers joined by the separator constant;
                    // for example, serials A, A and B are stored as A and B, each once.
                    Assignment.CSAIObjects = string.Join(Constants.IObjectSeparator, Confirmation.Devices
                        .Select(x => x.Details.SerialNumber)
                        .Distinct());
                    // The whole confirmation is serialized on every save, so the XML is refreshed
                    // even when IsChanged is false.
                    Assignment.CSAXml = await CsaParser.SaveToXmlAsync(Confirmation);
                    Assignment.CoverPage =
                        Confirmation.CoverLetter.ToCoverPage();

                    // The completion handler refreshes the work assignment's bindings, clears
                    // IsChanged and then runs the caller's callback. IsBusy is reset only there or
                    // in the catch.
                    _assignmentProxy.BeginCall(x => x.AddUpdateAssignment(Assignment), assignment =>
                    {
                        _workAssignment?.RefreshBindings();
                        Confirmation.IsChanged = false;
                        callback?.Invoke();
                        IsBusy = false;
                    });
                }
                catch (Exception e)
                {
                    // Exceptions thrown before BeginCall returns are logged and reported to the
                    // user, and the busy state is cleared.
                    var logger = ServiceLocator.Current.GetInstance<ILogger>();
                    logger.Error($"File not found for CSA ", e);
                    logger.Error($"CSA (ID:{Assignment.CSAAssignmentIdentifier}) could not be saved properly" +
                                 $" : {e.StackTrace} - {e.Message}", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this,
                        "CSA could not be saved properly. Please check your data is correct and synchronization is complete and try again.",
                        "");
                }
            },
                action => SummaryStep.IsShipToCustomerValid && !IsDeleted);
            // Builds the report and shows it in a modal viewer window. The report is closed and
            // disposed only after that dialog returns, and a null report skips the viewer without
            // a message.
            PreviewCsa = new RelayCommand(async () =>
            {
                try
                {
                    BusyMessage = "Loading";
                    IsBusy = true;
                    var report = await EvnovikDocGenerator.CreateCSA(this);
                    if (report != null)
                    {
                        var viewModelData = new CrystalReportViewerViewModel
                        {
                            ReportObject = report
                        };

                        WPFWindowManager.Instance.ShowDialogWindow(new ViewList
                        {
                            ViewName = typeof(CrystalReportViewerView)
                        }, viewModelData);

                        report.Close();
                        report.Dispose();
                    }

                    IsBusy = false;
                }
                catch (FileNotFoundException e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Error($"File not found for CSA ", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this, e.Message, "");
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Error(
                        $"CSA (ID:{Assignment.CSAAssignmentIdentifier}) could not be previewed properly" +
                        $" : {e.StackTrace} - {e.Message}", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this, "CSA could not be previewed properly.", "");
                }
            },
                () => CanPreviewCsa);
            GenerateCsa = new RelayCommand(async () =>
            {
                try
                {
                    // Customer names longer than 40 characters block generation with a localized
                    // message. A null ship-to customer or name skips this check, because the
                    // lifted comparison against null is false.
                    if ((Confirmation.ShipToCustomer?.Name)?.Length > 40)
                    {
                        var errorTitle = DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.GetText(
                            "MSGBOX_CUSTOMER_NAME_TOO_LONG_FOR_CSA_HEADER");

                        var errorMessage = DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.GetText(
                            "MSGBOX_CUSTOMER_NAME_TOO_LONG_FOR_CSA_UPDATE");
                        WPFMessageManager.Instance.DisplayMessage(this, errorMessage, errorTitle);
                        return;
                    }
                    // An already confirmed assignment skips the completion warning. Otherwise the
                    // user's answer decides, and declining leaves the wizard unchanged.
                    if (IsConfirmed || await ShowCompletionWarning())
                    {
                        IsBusy = true;
                        // Devices are reloaded from the database only when IsOutOfTerritory is
                        // exactly false; null or true keeps the devices held in memory.
                        if (Confirmation.IsOutOfTerritory == false) await DevicesStep.RefreshedServicedDevicesFromDbAsync();

                        // Replaces the confirmation's device list with the step's current serviced
                        // devices, so the PDF, the device update and the XML all see the edited
                        // data.
                        Confirmation.Devices.Clear();
                        Confirmation.Devices.AddRange(DevicesStep.DeviceVms.Select(x => x.ServicedDevice));
                        Confirmation.RefreshBindings();

                        // A null RequestedNewAssignment is set to false before the PDF and the XML
                        // are produced.
                        if (!Confirmation.RequestedNewAssignment.HasValue)
                            Confirmation.RequestedNewAssignment = false;

                        await EvnovikDocGenerator.GeneratePDF(this, EvnovikReportTypes.Confirmation);

                        // Runs synchronously, with a proxy call for each qualifying device, before
                        // the assignment is saved.
                        SaveServicedDevices();

                        Assignment.CsaDate = DateTime.Now;

                        // Contact changes are sent only when the confirmation reports that the
                        // contact was updated.
                        if (Confirmation.ContactUpdated)
                            await SaveContactInformation();

                        // The flags and the navigation are set inside the save callback, so they
                        // take effect only once the update has completed. With reason code "99"
                        // and a complete assignment the next step is the cover letter; otherwise
                        // it is the completion step.
                        SaveProgress.Execute((Action) (() =>
                        {
                            IsCsaGenerated = true;
                            IsConfirmed = true;
                            if (Confirmation.CustomerSignatureReason != null &&
                                Confirmation.CustomerSignatureReason.Code == "99" &&
                                Confirmation.IsAssignmentComplete != null &&
                                (bool) Confirmation.IsAssignmentComplete)
                                GoTo.Execute(CoverLetterStep);
                            else
                                GoTo.Execute(CompletionStep);
                            IsBusy = false;
                        }));
                    }
                }
                catch (FileNotFoundException e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Error($"File not found for CSA ", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this, e.Message, "");
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Error(
                        $"CSA (ID:{Assignment.CSAAssignmentIdentifier}) could not be generated properly" +
                        $" : {e.StackTrace} - {e.Message}", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this,
                        "CSA could not be saved or generated properly.", "");
                }
            },
                () => CanGenerateCsa);
            // Runs the workflow registered for this view model type synchronously, then saves and
            // closes in the save callback. An exception from the workflow stops here, before
            // anything is saved.
            Finish = new RelayCommand(() =>
            {
                try
                {
                    BusyMessage = TranslationDictionary.GetText("COMMON_SAVING");
                    IsBusy = true;

                    ServiceLocator.Current.GetInstance<IWorkflow<AssignmentWizardViewModel>>().Execute(this);
                    SaveProgress.Execute((Action) (() =>
                    {
                        SaveOnClose = false;
                        CloseWindow();
                    }));
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Error(
                        $"CSA (ID:{Assignment.CSAAssignmentIdentifier}) could not be submitted properly" +
                        $" : {e.StackTrace} - {e.Message}", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this,
                        "Unexpected error occured. Assignment could not be submitted.", "");
                }
            },
                () => CanFinish);
            // Opens the automatic lead dialog owned by this wizard; it uses the same gate as the
            // manual sales lead.
            CreateAutomaticSalesLead = new RelayCommand(() =>
                    WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.AutomaticLeadGeneration,
                        new AutomaticLeadGenerationViewModel(Assignment), this),
                () => CanCreateSalesLead);

            CreateSalesLead = new RelayCommand(() =>
                    WPFWindowManager.Instance.ShowDialogWindow(LeadViewList.LeadWizardView,
                        new LeadWizardViewModel(Assignment), this),
                () => CanCreateSalesLead);

            // Opens the test sample lead wizard for this assignment; its gate also drives
            // CanSeeTestSampleLead.
            CreateTestSampleLead = new RelayCommand(() =>
                    WPFWindowManager.Instance.ShowDialogWindow(LeadViewList.TestSampleLeadWizardView,
                        new TestSampleLeadWizardViewModel(Assignment), this),
                () => CanCreateTestSampleLead);
        }

        /// <summary>
        /// For each confirmation device that has a serviced service, or any service whose status
        /// code differs from DS0012, looks up the stored device by customer location and serial
        /// number. It then stamps the current user's full name and the current time on that device.
        /// </summary>
        private void SaveServicedDevices()
        {
            var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            Confirmation.Devices.ForEach(x =>
            {
                if (x.Services.Any(g => g.Serviced) || x.Services.Any(t => t.Status.SAPZCode != "DS0012"))
                {
                    var dbDevice = deviceProxy.Call(d =>
                        d.GetDeviceByCustomerAndAnySerialNumber(x.Details.CustomerLocationNumber,
                            x.Details.SerialNumber));

                    // Devices that are not found are skipped without any error.
                    if (dbDevice != null)
                    {
                        var userInformation = Utilities.GetUserInformation();
                        dbDevice.LastMaintenanceTechnician =
                            $"{userInformation.FirstName} {userInformation.LastName}";
                        // DataHasChanged marks the record as modified before it is written back
                        // through the same proxy.
                        dbDevice.DataHasChanged = true;
                        dbDevice.LastMaintenanceDate = DateTime.Now;
                        deviceProxy.Call(r => r.AddUpdateDevice(dbDevice, true));
                    }
                }
            });
        }
        #endregion

        #region helper
        /// <summary>
        /// Builds a contact change from the summary step's contact editor and sends it on a worker
        /// thread. The null-conditional reads leave fields null when the editor or a value is
        /// missing. IsMatched is true when the confirmation is not blank.
        /// </summary>
        private async Task SaveContactInformation()
        {
            await Task.Run(() =>
            {
                var contactUpdate = new ContactChange
                {
                    ContactTitle = SummaryStep?.ContactViewModel?.ContactTitle?.ContactTitleCode,
                    ContactFirstName = SummaryStep?.ContactViewModel?.ContactFirstName,
                    ContactLastName = SummaryStep?.ContactViewModel?.ContactLastName,
                    ContactEmail = SummaryStep?.ContactViewModel?.ContactEmail,
                    AssignmentNumber = Assignment.CSAAssignmentIdentifier,
                    ContactJobTitle = SummaryStep?.ContactViewModel?.ContactJobTitle,
                    ContactPhone = SummaryStep?.ContactViewModel?.ContactPhone,
                    Language = SummaryStep?.ContactViewModel?.ContactLanguage != null
                    ? SummaryStep?.ContactViewModel?.ContactLanguage?.Key
                    : string.Empty,
                    Gender = SummaryStep?.ContactViewModel?.ContactGender,
                    IsUploaded = false,
                    WorkAddressId = Confirmation.WorkAddressId ?? string.Empty,
                    ContactID = Confirmation.ContactId,
                    Functions = new List<IContactChange_Function>(),
                    IsMatched = Confirmation.IsBlank == false
                };

                #region Populate Data
                // Functions are added only when a contact language is set. Each checked function
                // becomes a child record that points back to the change.
                if (SummaryStep?.ContactViewModel?.ContactLanguage != null)
                {
                    SummaryStep?.EditContactViewModel?.ContactFunctionsVM.Where(g => g.IsChecked).ForEach(x =>
                    {
                        contactUpdate.Functions.Add(new ContactChange_Function
                        {
                            Change = contactUpdate,
                            Function = x.ContactFunction
                        });
                    });
                }
                #endregion

                // A new proxy is created inside the worker task, and the change is sent with a
                // blocking call that the awaiting caller waits on.
                var contactProxy = Proxy.Current.Factory.CreateProxy<IContactChangeProcess>();
                contactProxy.Call(x => x.AddUpdateContactChange(contactUpdate));
            });
        }
        #endregion
    }
}
