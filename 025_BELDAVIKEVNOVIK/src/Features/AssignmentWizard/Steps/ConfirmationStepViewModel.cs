/*
 * Backs the confirmation step of the assignment wizard. Most properties read and write fields of
 * the inherited Confirmation object and raise change notifications after each write. Capturing the
 * customer signature is split into two commands. The first asks the wizard for a completion
 * warning and, if it is accepted, clicks the given button. The second copies the captured image
 * and time, then asks the wizard to save progress with an action that marks the wizard confirmed.
 * Changes to IsValid are throttled before they refresh IsWizardValid.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Features.Signatures;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities.Localization;
using FluentValidation;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using Convert = System.Convert;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;

public class ConfirmationStepViewModel : SignatureStepViewModel
{
    private SignatureCaptureViewModel _customerSignatureCaptureVm;

    public ConfirmationStepViewModel(AssignmentWizardViewModel wizard)
        : base(wizard)
    {
        Title = TranslationSupport.GetText("EVNOVIK_CONFIRMATION");

        CustomerSignatureMessage = TranslationSupport.GetText("SIGCAPTURE_CUSTOMER_ACKNOWLEDGEMENT");

        ConfirmCustomerSignature = new RelayCommand<System.Windows.Controls.Button>(async button =>
        {
            // The awaited answer to the completion warning is stored on the capture view model, so
            // the rest of the command depends on it.
            CustomerSignatureCaptureVm.IsConfirmed = await Wizard.ShowCompletionWarning();

            if (CustomerSignatureCaptureVm.IsConfirmed)
            {
                // Raising the Click routed event runs that button's click handlers as if the user
                // clicked it. IsConfirmed is true while they run and is reset afterwards, so the
                // next confirm must pass the warning again.
                button.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                CustomerSignatureCaptureVm.IsConfirmed = false;
            }
        });

        CaptureCustomerSignature = new RelayCommand(() =>
        {
            // An empty image means no signature was drawn, so the command does nothing and leaves
            // the capture view model in place.
            if (CustomerSignatureCaptureVm.SignatureImageBytes.Length > 0)
            {
                CustomerSignatureImage = CustomerSignatureCaptureVm.SignatureImageBytes;
                CustomerSignatureTime = DateTime.Now;
                // The action passed to SaveProgress is what sets Wizard.IsConfirmed. Once that is
                // set, IsReadOnly becomes true for this step.
                Wizard.SaveProgress.Execute(new Action(() =>
                {
                    Wizard.IsConfirmed = true;
                }));

                // Clearing the field means the next read of CustomerSignatureCaptureVm lazily
                // builds a fresh capture view model with the acknowledgement message.
                CustomerSignatureCaptureVm = null;
            }
        });

        InitValidation();
        SubscribeToChanges();
    }

    private void SubscribeToChanges()
    {
        // DistinctUntilChanged drops repeated values, and Throttle waits for 200 ms of quiet. For
        // example, IsValid going true, false, true within 200 ms yields a single refresh.
        // ObserveOn(Scheduler.Default) raises that refresh on a pool thread, not the UI thread.
        Observables.Add(
            PropertyChangedRx.OnPropertyChanges(this, s => s.IsValid)
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(200))
                .ObserveOn(Scheduler.Default)
                .Subscribe(_ => { RaisePropertyChanged(() => IsWizardValid); })
        );
    }

    public System.Windows.Input.ICommand ConfirmCustomerSignature
    {
        get => _confirmCustomerSignature;
        private set
        {
            if (_confirmCustomerSignature == value)
            {
                return;
            }
            _confirmCustomerSignature = value;
            RaisePropertyChanged(nameof(ConfirmCustomerSignature));
        }
    }

    public System.Windows.Input.ICommand CaptureCustomerSignature
    {
        get => _captureCustomerSignature;
        private set
        {
            if (_captureCustomerSignature == value)
            {
                return;
            }
            _captureCustomerSignature = value;
            RaisePropertyChanged(nameof(CaptureCustomerSignature));
        }
    }

    /// <summary>
    /// This value is computed by the wizard, so bindings only see it change when the IsValid
    /// subscription raises its notification.
    /// </summary>
    public bool IsWizardValid => Wizard.CanPreviewCsa;

    public override bool IsReadOnly => Wizard.IsConfirmed;

    public bool IsTechnicianSignatureEnabled => !Wizard.IsCsaGenerated;

    public IEnumerable<TranslationLanguage> Languages => CrystalReportUtility.CSALanguages.AvailableLanguages;

    private System.Windows.Input.ICommand _confirmCustomerSignature;

    private System.Windows.Input.ICommand _captureCustomerSignature;

    public SignatureCaptureViewModel CustomerSignatureCaptureVm
    {
        // Created on first read, so the getter never returns null, even after the capture command
        // clears the field.
        get => _customerSignatureCaptureVm ??= new SignatureCaptureViewModel { WarningMessage = CustomerSignatureMessage };
        set
        {
            if (_customerSignatureCaptureVm == value)
            {
                return;
            }
            _customerSignatureCaptureVm = value;
            RaisePropertyChanged(nameof(CustomerSignatureCaptureVm));
        }
    }

    public TranslationLanguage Language
    {
        get => Confirmation.Language;
        set
        {
            if (Language == value)
            {
                return;
            }
            // Only the language code is written, while the getter reads Confirmation.Language. The
            // displayed value therefore depends on how Confirmation resolves that code.
            Confirmation.CustomerLanguage = value.Code;
            RaisePropertyChanged(nameof(Language));
        }
    }

    public bool? IsJobComplete
    {
        get => Confirmation.IsAssignmentComplete;
        set
        {
            if (IsJobComplete == value)
            {
                return;
            }
            Confirmation.IsAssignmentComplete = value;

            // A completed job cannot request a new assignment, so any earlier answer is cleared.
            // Going from false to true, for example, hides the request and sets it to null.
            if (value is true)
            {
                RequestedNewAssignment = null;
            }

            // These notifications are raised even when nothing was cleared, because the visibility
            // of the request depends on IsJobComplete.
            RaisePropertyChanged(() => RequestedNewAssignment);
            RaisePropertyChanged(() => IsRequestNewAssignmentVisible);

            RaisePropertyChanged(nameof(IsRequestNewAssignmentVisible));
            RaisePropertyChanged(nameof(IsJobComplete));
        }
    }

    /// <summary>
    /// Both null and true hide the request; only an explicit false shows it.
    /// </summary>
    public bool IsRequestNewAssignmentVisible => IsJobComplete is false;

    public bool? RequestedNewAssignment
    {
        get => Confirmation.RequestedNewAssignment;
        set
        {
            if (RequestedNewAssignment == value)
            {
                return;
            }
            Confirmation.RequestedNewAssignment = value;
            RaisePropertyChanged(nameof(RequestedNewAssignment));
        }
    }

    /// <summary>
    /// Falls back to the start date when no end is stored yet, so the first end time entered takes
    /// its date from the start.
    /// </summary>
    public DateTime? ServiceEndDate => Confirmation.ServiceEndDate ?? Confirmation.ServiceStartDate;

    public DateTime? ServiceEndTime
    {
        get => Confirmation.ServiceEndDate;
        set
        {
            if (ServiceEndTime == value)
            {
                return;
            }

            // A null value leaves the stored end unchanged, but notifications are still raised.
            if (value.HasValue)
            {
                // The new end is formed by SetTimePart from ServiceEndDate and the entered time,
                // then rounded up. Duration is then recomputed from it through its own setter,
                // which rounds again. For example, start 08:00 and end 10:30 give 2.5 hours if
                // rounding leaves them unchanged.
                Confirmation.ServiceEndDate = ServiceEndDate.SetTimePart(value.Value).RoundUpNearestTime();
                Duration = (Confirmation.ServiceEndDate.Value - Confirmation.ServiceStartDate).RoundUpNearestTime().TotalHours;
            }
            // ServiceEndDate is notified because its fallback stops applying once an end is
            // stored.
            RaisePropertyChanged(() => ServiceStartDate);
            RaisePropertyChanged(() => ServiceEndDate);
            RaisePropertyChanged(nameof(ServiceEndTime));
        }
    }

    public DateTime? ServiceStartDate => Confirmation.ServiceStartDate;

    public double WaitTime
    {
        get => Confirmation.WaitTime.TotalHours;
        set
        {
            if (Equals(WaitTime, value))
            {
                return;
            }
            // The hours are stored as a rounded TimeSpan, so the getter may return a value
            // different from the one entered. Unlike most setters here, this one also sets
            // IsChanged.
            Confirmation.WaitTime = TimeSpan.FromHours(value).RoundUpNearestTime();
            Confirmation.IsChanged = true;
            RaisePropertyChanged(nameof(WaitTime));
        }
    }

    public double EstimatedReturnTravelDuration
    {
        get => Confirmation.EstimatedReturnTravelDuration.TotalHours;
        set
        {
            if (Equals(EstimatedReturnTravelDuration, value))
            {
                return;
            }
            // Like WaitTime, the value is rounded before it is stored and IsChanged is set
            // explicitly.
            Confirmation.EstimatedReturnTravelDuration = TimeSpan.FromHours(value).RoundUpNearestTime();
            Confirmation.IsChanged = true;
            RaisePropertyChanged(nameof(EstimatedReturnTravelDuration));
        }
    }

    public double Duration
    {
        get => Confirmation.Duration.TotalHours;
        set
        {
            if (Equals(Duration, value))
            {
                return;
            }
            // Written both by bindings and by the ServiceEndTime setter; either way it is rounded
            // before it is stored.
            Confirmation.Duration = TimeSpan.FromHours(value).RoundUpNearestTime();
            RaisePropertyChanged(nameof(Duration));
        }
    }

    public double TravelExpenses
    {
        get => Confirmation.TravelExpense;
        set
        {
            if (Equals(TravelExpenses, value))
            {
                return;
            }
            Confirmation.TravelExpense = value;
            RaisePropertyChanged(nameof(TravelExpenses));
        }
    }

    public string ExternalReference
    {
        get => Confirmation.ExternalReference;
        set
        {
            if (string.Equals(ExternalReference, value, StringComparison.Ordinal))
            {
                return;
            }
            Confirmation.ExternalReference = value;
            RaisePropertyChanged(nameof(ExternalReference));
        }
    }
    public string ExternalNotes
    {
        get => Confirmation.ExternalNotes;
        set
        {
            if (string.Equals(ExternalNotes, value, StringComparison.Ordinal))
            {
                return;
            }
            Confirmation.ExternalNotes = value;
            RaisePropertyChanged(nameof(ExternalNotes));
        }
    }

    protected override void OnViewLoaded()
    {
        // Re-raises change notification through the base class once the view has loaded.
        TriggerPropertyChanged("");
    }
}
