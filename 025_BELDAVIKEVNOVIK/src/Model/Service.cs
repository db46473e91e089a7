/*
 * Holds one service entry as a WPF view model that raises a change notification from each property
 * setter, with FluentValidation rules in ServiceValidator. Setting Serviced refills
 * AvailableStatuses on the UI thread from the shared ReferenceData sub-statuses and picks a
 * default Status for the new state. The Status setter stores the code it replaces in
 * LastSelectedPreviousStatus and raises the derived InCancelledStatus and
 * IsServiceEnabledForContract flags, which also depend on CanBeContractEdited. PreviousStatus
 * drives HasPreviousStatus and IsAlreadyCompleted.
 */
#region Using Directives

using VALTEMEX.Data.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BELDAVIK.EVNOVIK.Core.MVVM;
using DSMUtilities;
using FluentValidation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

#endregion

namespace BELDAVIK.EVNOVIK.Model
{
    public class Service : ValidatedViewModel
    {
        private IServiceSubStatus _status;
        /// <summary>
        /// Instance exposed as AvailableStatuses; after construction it is only cleared and
        /// refilled, never replaced, so bound views keep seeing the same collection.
        /// </summary>
        private ObservableCollection<IServiceSubStatus> obsCollection = new ObservableCollection<IServiceSubStatus>();
        private bool _isNotRemovable;
        private bool _hasAccountingIndicator;
        private string _accountingIndicatorDesc;
        private bool _serviced;
        private string _code;
        private bool _isBreakFix;
        private string _description;
        private int _orderLineNumber;
        private bool _hourly;
        private bool _addedAsPostPaid;
        private string _deviceSerialNumber;
        private string _lineItemId;
        private IItemCategory _category;
        private int _quantity;
        private string _accountingIndicator;
        private bool _requestedAccountingChange;
        private double _netValue;
        private IServiceSubStatus _previousStatus;
        private string _previousExternalNotes;
        /// <summary>
        /// SAPZCode of the status that Status replaced most recently; null when the replaced status
        /// was null.
        /// </summary>
        private string _lastSelectedPreviousStatus;
        private string _externalNotes;
        private bool _underContract;
        /// <summary>
        /// Starts true, so a new service is enabled for contract editing unless its Status falls in
        /// the cancelled set.
        /// </summary>
        private bool _canBeContractEdited = true;
        /// <summary>
        /// Key value of sub-statuses kept out of AvailableStatuses and out of the default Status
        /// picks; as a static mutable field, changing it affects every Service filled afterwards.
        /// </summary>
        public static string DescriptionUnavailable = "Description Unavailable";

        /// <summary>
        /// Runs before any property is assigned, so Serviced is false and AccountingIndicator null
        /// here: HasAccountingIndicator starts false, AccountingIndicatorDesc empty, and
        /// AvailableStatuses holds the non-serviced sub-statuses. Status stays null until set.
        /// </summary>
        public Service()
        {
            // Prefers the item category with Code Z522, falls back to the first category, and
            // leaves Category null when ReferenceData has none.
            Category = ReferenceData.Instance.ItemCategories.FirstOrDefault(y=>y.Code=="Z522") ?? ReferenceData.Instance.ItemCategories.FirstOrDefault();
            LineItemId = "1";
            HasAccountingIndicator = !string.IsNullOrEmpty(AccountingIndicator);
            AccountingIndicatorDesc = HasAccountingIndicator ? ReferenceData.Instance.AccountingIndicators.FirstOrDefault(a => a.Code == AccountingIndicator)?.Description : string.Empty;
            // Builds the list straight into a new collection rather than through
            // OnServicedChanged, so no default Status is chosen and the dispatcher is not used
            // here.
            obsCollection = new ObservableCollection<IServiceSubStatus>(Serviced ? ReferenceData.Instance.ServiceSubStatuses.Where(sss => sss.IsServiced && sss.Key != DescriptionUnavailable).ToList() : ReferenceData.Instance.ServiceSubStatuses.Where(sss => !sss.IsServiced && sss.Key != DescriptionUnavailable).ToList());
            InitValidation();
        }

        public bool IsNotRemovable
        {
            get { return _isNotRemovable; }
            set
            {
                if (Equals(_isNotRemovable, value)) return;
                _isNotRemovable = value;
                this.RaisePropertyChanged(() => IsNotRemovable);
            }
        }

        public bool HasAccountingIndicator
        {
            get { return _hasAccountingIndicator; }
            set
            {
                if (Equals(_hasAccountingIndicator, value)) return;
                _hasAccountingIndicator = value;
                this.RaisePropertyChanged(() => HasAccountingIndicator);
            }
        }


        public string AccountingIndicatorDesc
        {
            get { return _accountingIndicatorDesc; }
            set
            {
                if (string.Equals(_accountingIndicatorDesc, value, StringComparison.Ordinal)) return;
                _accountingIndicatorDesc = value;
                this.RaisePropertyChanged(() => AccountingIndicatorDesc);
            }
        }

        public ObservableCollection<IServiceSubStatus> AvailableStatuses
        {
            get { return obsCollection;}
        }

        /// <summary>
        /// Refills AvailableStatuses and resets Status before raising the Serviced change, so
        /// listeners of Serviced already see the new list and status.
        /// </summary>
        public bool Serviced
        {
            get { return _serviced; }
            set
            {
                if (Equals(_serviced, value)) return;
                _serviced = value;
                OnServicedChanged();
                this.RaisePropertyChanged(() => Serviced);
            }
        }

        /// <summary>
        /// Runs on the dispatcher of the current WPF application because a collection bound to WPF
        /// controls must be changed on the thread that owns it; Invoke blocks the caller until
        /// done. Example: switching Serviced to true clears the list, adds every sub-status with
        /// IsServiced true except DescriptionUnavailable, then sets Status to the first sub-status
        /// with SAPZCode DS0001.
        /// </summary>
        protected void OnServicedChanged()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                obsCollection.Clear();
                (Serviced ? ReferenceData.Instance.ServiceSubStatuses.Where(sss => sss.IsServiced)
                    : ReferenceData.Instance.ServiceSubStatuses.Where(sss => !sss.IsServiced)).Where(x=>x.Key != DescriptionUnavailable).ForEach(x => obsCollection.Add(x));
                // The default is searched across all sub-statuses, not just the list just built.
                // When none has the code the lookup yields null, which the Status setter ignores,
                // so the old Status stays.
                Status = Serviced
                    ? ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.Key != DescriptionUnavailable && sss.SAPZCode == "DS0001")
                    : ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.Key != DescriptionUnavailable && sss.SAPZCode == "DS0012");
            }));
        }

        /// <summary>
        /// True only when a previous status exists and its code is not DS0012, the same code
        /// OnServicedChanged picks as the default when Serviced turns false.
        /// </summary>
        public bool HasPreviousStatus => PreviousStatus != null && PreviousStatus.SAPZCode != "DS0012";

        public bool IsAlreadyCompleted => PreviousStatus != null && PreviousStatus.IsCompleted;

        public string Code
        {
            get { return _code; }
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal)) return;
                _code = value;
                this.RaisePropertyChanged(() => Code);
            }
        }

        public bool IsBreakFix
        {
            get { return _isBreakFix; }
            set
            {
                if (Equals(_isBreakFix, value)) return;
                _isBreakFix = value;
                this.RaisePropertyChanged(() => IsBreakFix);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal)) return;
                _description = value;
                this.RaisePropertyChanged(() => Description);
            }
        }

        public int OrderLineNumber
        {
            get { return _orderLineNumber; }
            set
            {
                if (Equals(_orderLineNumber, value)) return;
                _orderLineNumber = value;
                this.RaisePropertyChanged(() => OrderLineNumber);
            }
        }

        public bool Hourly
        {
            get { return _hourly; }
            set
            {
                if (Equals(_hourly, value)) return;
                _hourly = value;
                this.RaisePropertyChanged(() => Hourly);
            }
        }

        public bool AddedAsPostPaid
        {
            get { return _addedAsPostPaid; }
            set
            {
                if (Equals(_addedAsPostPaid, value)) return;
                _addedAsPostPaid = value;
                this.RaisePropertyChanged(() => AddedAsPostPaid);
            }
        }

        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set
            {
                if (string.Equals(_deviceSerialNumber, value, StringComparison.Ordinal)) return;
                _deviceSerialNumber = value;
                this.RaisePropertyChanged(() => DeviceSerialNumber);
            }
        }

        public string LineItemId
        {
            get { return _lineItemId; }
            set
            {
                if (string.Equals(_lineItemId, value, StringComparison.Ordinal)) return;
                _lineItemId = value;
                this.RaisePropertyChanged(() => LineItemId);
            }
        }

        public IItemCategory Category
        {
            get { return _category; }
            set
            {
                // Interface-typed operands make this reference equality, so an equal but distinct
                // instance still raises a change.
                if (_category == value) return;
                _category = value;
                this.RaisePropertyChanged(() => Category);
            }
        }

        public int Quantity
        {
            get { return _quantity; }
            set
            {
                if (Equals(_quantity, value)) return;
                _quantity = value;
                this.RaisePropertyChanged(() => Quantity);
            }
        }

        public string AccountingIndicator
        {
            get { return _accountingIndicator; }
            set
            {
                if (string.Equals(_accountingIndicator, value, StringComparison.Ordinal)) return;
                _accountingIndicator = value;
                this.RaisePropertyChanged(() => AccountingIndicator);
            }
        }

        public bool RequestedAccountingChange
        {
            get { return _requestedAccountingChange; }
            set
            {
                if (Equals(_requestedAccountingChange, value)) return;
                _requestedAccountingChange = value;
                this.RaisePropertyChanged(() => RequestedAccountingChange);
            }
        }

        public double NetValue
        {
            get { return _netValue; }
            set
            {
                // Static Equals boxes both doubles and double.Equals treats NaN as equal to NaN,
                // so setting NaN twice raises only one change.
                if (Equals(_netValue, value)) return;
                _netValue = value;
                this.RaisePropertyChanged(() => NetValue);
            }
        }

        /// <summary>
        /// Raises HasPreviousStatus and IsAlreadyCompleted along with PreviousStatus, since both
        /// are computed from it and have no setters of their own.
        /// </summary>
        public IServiceSubStatus PreviousStatus
        {
            get { return _previousStatus; }
            set
            {
                if (_previousStatus == value) return;
                _previousStatus = value;
                this.RaisePropertyChanged(() => HasPreviousStatus);
                this.RaisePropertyChanged(() => IsAlreadyCompleted);
                this.RaisePropertyChanged(() => PreviousStatus);
            }
        }

        public string PreviousExternalNotes
        {
            get { return _previousExternalNotes; }
            set
            {
                if (string.Equals(_previousExternalNotes, value, StringComparison.Ordinal)) return;
                _previousExternalNotes = value;
                this.RaisePropertyChanged(() => PreviousExternalNotes);
            }
        }

        public string LastSelectedPreviousStatus
        {
            get { return _lastSelectedPreviousStatus; }
            set
            {
                if (string.Equals(_lastSelectedPreviousStatus, value, StringComparison.Ordinal)) return;
                _lastSelectedPreviousStatus = value;
                this.RaisePropertyChanged(() => LastSelectedPreviousStatus);
            }
        }

        /// <summary>
        /// A null value is dropped, so Status can't be cleared once set. Before replacing, the old
        /// status's code is stored in LastSelectedPreviousStatus; it is null on the first
        /// assignment.
        /// </summary>
        public IServiceSubStatus Status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;

                if (value == null) return;

                LastSelectedPreviousStatus = _status?.SAPZCode;
                _status = value;

                // Raised after the field is set so listeners read the new code; InCancelledStatus
                // and IsServiceEnabledForContract are computed from it.
                this.RaisePropertyChanged(() => InCancelledStatus);
                this.RaisePropertyChanged(() => IsServiceEnabledForContract);
                this.RaisePropertyChanged(() => Status);

                // Leaving a DS0003 status clears ExternalNotes. Example: DS0003 to DS0001 sets
                // LastSelectedPreviousStatus to DS0003 and empties the notes; DS0001 to DS0003
                // keeps them.
                if (LastSelectedPreviousStatus == "DS0003")
                    ExternalNotes = string.Empty;

                // Raised even when the notes did not change, so views bound to ExternalNotes
                // re-read it under the new Status.
                this.RaisePropertyChanged(() => ExternalNotes);
                this.RaisePropertyChanged(() => IsServiceEnabledForContract);
            }
        }

        public string ExternalNotes
        {
            get { return _externalNotes; }
            set
            {
                if (string.Equals(_externalNotes, value, StringComparison.Ordinal)) return;
                _externalNotes = value;
                this.RaisePropertyChanged(() => ExternalNotes);
            }
        }

        public bool UnderContract
        {
            get { return _underContract; }
            set
            {
                if (Equals(_underContract, value)) return;
                _underContract = value;
                this.RaisePropertyChanged(() => UnderContract);
            }
        }

        public bool CanBeContractEdited
        {
            get { return _canBeContractEdited; }
            set
            {
                // Also raises IsServiceEnabledForContract, which is derived from this flag.
                if (Equals(_canBeContractEdited, value)) return;
                _canBeContractEdited = value;
                this.RaisePropertyChanged(() => IsServiceEnabledForContract);
                this.RaisePropertyChanged(() => CanBeContractEdited);
            }
        }

        /// <summary>
        /// True for the three codes DS0003, DS0004 and DS0005, the same set for which
        /// ServiceValidator requires ExternalNotes; false while Status is null.
        /// </summary>
        public bool InCancelledStatus => _status != null && (_status.SAPZCode == "DS0004" || _status.SAPZCode == "DS0005" || _status.SAPZCode == "DS0003");

        /// <summary>
        /// Example: CanBeContractEdited true and Status DS0001 gives true; Status DS0004 gives
        /// false whatever the flag holds.
        /// </summary>
        public bool IsServiceEnabledForContract => CanBeContractEdited && !InCancelledStatus;

        /// <summary>
        /// Compares by Code alone, with ordinal string equality; no other field takes part.
        /// </summary>
        public bool Equals(Service other)
        {
            return other.Code.Equals(Code);
        }
    }

    /// <summary>
    /// Requires non-empty ExternalNotes only when Status has one of the codes InCancelledStatus
    /// checks; with a null Status the condition is false and the notes may be empty.
    /// </summary>
    public class ServiceValidator : AbstractValidator<Service>
    {
        public ServiceValidator()
        {
            this.RuleFor(x => x.ExternalNotes).NotEmpty().When(x => x.Status?.SAPZCode == "DS0005" || x.Status?.SAPZCode == "DS0003" || x.Status?.SAPZCode == "DS0004");
        }
    }
}
