/*
 * Lets the user pick a sub-status change reason from shared reference data and add free-text notes
 * in a popup window. Save closes the window and then raises ReasonSelected, carrying both values
 * in ReasonSelectedEventArgs. CloseWindow closes the window without raising anything. Save can run
 * only while IsValid holds, and the validator below requires SelectedReason to be set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using FluentValidation;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.ServicedDevices
{
    public class AdditionalReasonsPopupViewModel : ValidatedViewModel
    {
        private ICommand _closeWindow;
        public ICommand CloseWindow
        {
            get => _closeWindow;
            set
            {
                if (Equals(_closeWindow, value)) return;

                _closeWindow = value;
                RaisePropertyChanged(nameof(CloseWindow));
            }
        }

        private ICommand _save;
        public ICommand Save
        {
            get => _save;
            set
            {
                if (Equals(_save, value)) return;

                _save = value;
                RaisePropertyChanged(nameof(Save));
            }
        }

        private ObservableCollection<IServiceSubStatusChangeReason> _changeReasons;
        public ObservableCollection<IServiceSubStatusChangeReason> ChangeReasons
        {
            get => _changeReasons;
            set
            {
                if (Equals(_changeReasons, value)) return;

                _changeReasons = value;
                RaisePropertyChanged(nameof(ChangeReasons));
            }
        }

        private IServiceSubStatusChangeReason _selectedReason;
        public IServiceSubStatusChangeReason SelectedReason
        {
            get => _selectedReason;
            set
            {
                if (Equals(_selectedReason, value)) return;

                _selectedReason = value;
                RaisePropertyChanged(nameof(SelectedReason));
            }
        }

        private string _additionalNotes;
        public string AdditionalNotes
        {
            get => _additionalNotes;
            set
            {
                // Ordinal comparison, so a change only in letter case still counts as a change and
                // notifies.
                if (string.Equals(_additionalNotes, value, StringComparison.Ordinal)) return;

                _additionalNotes = value;
                RaisePropertyChanged(nameof(AdditionalNotes));
            }
        }

        public event EventHandler ReasonSelected;

        public AdditionalReasonsPopupViewModel()
        {
            CloseWindow = new RelayCommand(() => { WPFWindowManager.Instance.CloseWindow(this); });

            Save = new RelayCommand(() =>
            {
                // The window closes before the event fires, so ReasonSelected handlers run after
                // the popup is gone.
                WPFWindowManager.Instance.CloseWindow(this);

                var reasonEventArgs = new ReasonSelectedEventArgs
                {
                    SelectedReason = SelectedReason,
                    AdditionalNotes = AdditionalNotes
                };

                // Passed as plain EventArgs, so subscribers must cast to ReasonSelectedEventArgs
                // to read the reason and notes.
                OnReasonSelected(reasonEventArgs);
            }, () => IsValid);

            // The constructor copies the reference list, so adding or removing items here leaves
            // ReferenceData untouched.
            ChangeReasons =
                new ObservableCollection<IServiceSubStatusChangeReason>(
                    ReferenceData.Instance.ServiceSubStatusChangeReasons);

            InitValidation();
        }

        protected virtual void OnReasonSelected(EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing, so Save then only closes
            // the window.
            ReasonSelected?.Invoke(this, e);
        }

        public override string Title => TranslationSupport.GetText("EVNOVIK_ADDITIONAL_INF_TITLE");
    }

    public class AdditionalReasonsPopupViewModelValidator : AbstractValidator<AdditionalReasonsPopupViewModel>
    {
        public AdditionalReasonsPopupViewModelValidator()
        {
            // NotEmpty rejects a null SelectedReason, so the model fails validation until a reason
            // is picked.
            RuleFor(x => x.SelectedReason).NotEmpty();
        }
    }

    public class ReasonSelectedEventArgs : EventArgs
    {
        public IServiceSubStatusChangeReason SelectedReason { get; set; }
        /// <summary>
        /// Notes have no validation rule, so this may be null or empty.
        /// </summary>
        public string AdditionalNotes { get; set; }
    }
}
