/*
 * A view model for a single service line. Its editable fields raise change notifications only when
 * the new value differs from the stored one. The Serviced flag drives the status logic: setting it
 * filters AvailableStatuses and picks a default Status from the shared reference data.
 * PreviousStatus feeds the read-only HasPreviousStatus and IsAlreadyCompleted flags. Changing
 * Status also announces ExternalNotes, because ServiceViewModelValidator requires those notes only
 * for certain status codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.MVVM;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using BELDAVIK.EVNOVIK.Model;

namespace BELDAVIK.EVNOVIK.Features.Services
{
    /// <summary>
    /// Every setter below follows the same shape: compare with the stored value, store the new one,
    /// then raise RaisePropertyChanged. Validation is set up through the base class once the
    /// constructor defaults are in place.
    /// </summary>
    public class ServiceViewModel : ValidatedViewModel
    {
        public ServiceViewModel()
        {
          // The category with code "Z522" is preferred. If it is absent, the first category in the
          // list is used, and if the list is empty, Category stays null.
          Category = DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault(y => y.Code == "Z522") ??
                       DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault();

            // A new line always starts with identifier "1" until a caller overwrites it.
            LineItemId = "1";
            // Both values are worked out once here from whatever AccountingIndicator holds at this
            // point. The AccountingIndicator setter does not recompute them later.
            HasAccountingIndicator = !string.IsNullOrEmpty(AccountingIndicator);
            // When no accounting indicator has a matching Code, the null-conditional makes the
            // description null, not empty.
            AccountingIndicatorDesc = HasAccountingIndicator
                                          ? DSMUtilities.ReferenceData.Instance.AccountingIndicators.FirstOrDefault(a => a.Code == AccountingIndicator)?.Description
                                          : string.Empty;
          // This runs last, so validation starts from the defaults set above.
          InitValidation();
        }

        #region "Properties"

        private bool isNotRemovable;
        public bool IsNotRemovable
        {
            get { return isNotRemovable; }
            set
            {
                // The early return means assigning the same value twice raises no notification.
                // Every other setter in the class uses this guard.
                if (Equals(isNotRemovable, value)) return;
                isNotRemovable = value;
                RaisePropertyChanged(() => IsNotRemovable);
            }
        }

        private bool hasAccountingIndicator;
        public bool HasAccountingIndicator
        {
            get { return hasAccountingIndicator; }
            set
            {
                if (Equals(hasAccountingIndicator, value)) return;
                hasAccountingIndicator = value;
                RaisePropertyChanged(() => HasAccountingIndicator);
            }
        }

        private string accountingIndicatorDesc;
        public string AccountingIndicatorDesc
        {
            get { return accountingIndicatorDesc; }
            set
            {
                // The comparison is ordinal, so "abc" and "ABC" count as different and trigger a
                // notification. Null and null count as equal.
                if (string.Equals(accountingIndicatorDesc, value, StringComparison.Ordinal)) return;
                accountingIndicatorDesc = value;
                RaisePropertyChanged(() => AccountingIndicatorDesc);
            }
        }

        /// <summary>
        /// Backing field for Status. It is declared here, apart from the Status property further
        /// down.
        /// </summary>
        private VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceSubStatus _status;

        public IEnumerable<IServiceSubStatus> AvailableStatuses
        {
            get
            {
                // The query is rebuilt on every get. It returns sub-statuses whose IsServiced flag
                // matches Serviced, skipping the one whose Key equals
                // Service.DescriptionUnavailable.
                return Serviced
                           ? DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.Where(
                               sss => sss.IsServiced && sss.Key != Service.DescriptionUnavailable)
                           : DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.Where(
                               sss => !sss.IsServiced && sss.Key != Service.DescriptionUnavailable);
            }
        }

        private bool servic;
        public bool Serviced
        {
            get { return servic; }
            set
            {
                if (Equals(servic, value)) return;
                servic = value;
                // Order matters here. Listeners are told about the new status list first, then
                // OnServicedChanged replaces Status, which raises Status and ExternalNotes.
                // Serviced itself is announced last.
                RaisePropertyChanged(() => AvailableStatuses);
                OnServicedChanged();
                RaisePropertyChanged(() => Serviced);
            }
        }

        protected void OnServicedChanged()
        {
          // Serviced = true selects the sub-status with SAPZCode "DS0001", and false selects
          // "DS0012". If the code is not in the reference data, FirstOrDefault returns null and
          // Status is cleared.
          Status = Serviced
                     ? DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(
                         sss => sss.SAPZCode == "DS0001")
                     : DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(
                         sss => sss.SAPZCode == "DS0012");


        }

        public bool HasPreviousStatus
        {
          // "DS0012" is the code OnServicedChanged assigns for not serviced, so a previous status
          // with that code counts as having no previous status.
          get { return PreviousStatus != null && PreviousStatus.SAPZCode != "DS0012"; }
        }

        public bool IsAlreadyCompleted
        {
          // The result is false whenever PreviousStatus is null; otherwise it mirrors that
          // status's IsCompleted flag.
          get { return PreviousStatus != null && PreviousStatus.IsCompleted; }
        }

        private string code;
       
        public string Code
        {
            get { return code; }
            set
            {
                if (string.Equals(code, value, StringComparison.Ordinal)) return;
                code = value;
                RaisePropertyChanged(() => Code);
            }
        }

        private bool _isBreakFix;
        public bool IsBreakFix
        {
            get { return _isBreakFix; }
            set
            {
                if (Equals(_isBreakFix, value)) return;
                _isBreakFix = value;
                RaisePropertyChanged(() => IsBreakFix);
            }
        }

        private string description;
       
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal)) return;
                description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        private int orderLineNumber;
     
        public int OrderLineNumber
        {
            get { return orderLineNumber; }
            set
            {
                if (Equals(orderLineNumber, value)) return;
                orderLineNumber = value;
                RaisePropertyChanged(() => OrderLineNumber);
            }
        }

        private bool hourly;
       
        public bool Hourly
        {
            get { return hourly; }
            set
            {
                if (Equals(hourly, value)) return;
                hourly = value;
                RaisePropertyChanged(() => Hourly);
            }
        }

        private string deviceSerialNumber;
       
        public string DeviceSerialNumber
        {
            get { return deviceSerialNumber; }
            set
            {
                if (string.Equals(deviceSerialNumber, value, StringComparison.Ordinal)) return;
                deviceSerialNumber = value;
                RaisePropertyChanged(() => DeviceSerialNumber);
            }
        }

        private string lineItemId;
      
        public string LineItemId
        {
            get { return lineItemId; }
            set
            {
                if (string.Equals(lineItemId, value, StringComparison.Ordinal)) return;
                lineItemId = value;
                RaisePropertyChanged(() => LineItemId);
            }
        }

        private IItemCategory category;
     
        public IItemCategory Category
        {
            get { return category; }
            set
            {
                if (Equals(category, value)) return;
                category = value;
                RaisePropertyChanged(() => Category);
            }
        }

        private int quantity;
      
        public int Quantity
        {
            get { return quantity; }
            set
            {
                if (Equals(quantity, value)) return;
                quantity = value;
                RaisePropertyChanged(() => Quantity);
            }
        }

        private string accountingIndicator;
      
        public string AccountingIndicator
        {
            get { return accountingIndicator; }
            set
            {
                if (string.Equals(accountingIndicator, value, StringComparison.Ordinal)) return;
                accountingIndicator = value;
                RaisePropertyChanged(() => AccountingIndicator);
            }
        }

        private bool requestedAccChange;
     
        public bool RequestedAccountingChange
        {
            get { return requestedAccChange; }
            set
            {
                if (Equals(requestedAccChange, value)) return;
                requestedAccChange = value;
                RaisePropertyChanged(() => RequestedAccountingChange);
            }
        }

        private double netValue;
      
        public double NetValue
        {
            get { return netValue; }
            set
            {
                // Equals(object, object) compares the boxed doubles with Double.Equals. A second
                // assignment of NaN is therefore treated as unchanged, while 0.1 and
                // 0.10000000000000001 differ only if their binary values differ.
                if (Equals(netValue, value)) return;
                netValue = value;
                RaisePropertyChanged(() => NetValue);
            }
        }

        private IServiceSubStatus previousStatus;
       
        public IServiceSubStatus PreviousStatus
        {
            get { return previousStatus; }
            set
            {
                if (Equals(previousStatus, value)) return;
                previousStatus = value;
                // HasPreviousStatus and IsAlreadyCompleted have no setters and read
                // previousStatus, so they are announced here whenever it changes.
                RaisePropertyChanged(() => HasPreviousStatus);
                RaisePropertyChanged(() => IsAlreadyCompleted);
                RaisePropertyChanged(() => PreviousStatus);
            }
        }

        private string previousExternalNotes;

        public string PreviousExternalNotes
        {
            get { return previousExternalNotes; }
            set
            {
                if (string.Equals(previousExternalNotes, value, StringComparison.Ordinal)) return;
                previousExternalNotes = value;
                RaisePropertyChanged(() => PreviousExternalNotes);
            }
        }
      
        public IServiceSubStatus Status
        {
            get { return _status; }
            set
            {
                if (Equals(_status, value)) return;
                _status = value;
                RaisePropertyChanged(() => Status);
               // Whether ExternalNotes is required depends on the status code in
               // ServiceViewModelValidator. Announcing it here lets anything bound to the notes
               // react to a status change.
               RaisePropertyChanged(() => ExternalNotes);
            }
        }

        private string externalNotes;
       
        public string ExternalNotes
        {
            get { return externalNotes; }
            set
            {
                if (string.Equals(externalNotes, value, StringComparison.Ordinal)) return;
                externalNotes = value;
                RaisePropertyChanged(() => ExternalNotes);
            }
        }

        private bool underContract;
      
        public bool UnderContract
        {
            get { return underContract; }
            set
            {
                if (Equals(underContract, value)) return;
                underContract = value;
                RaisePropertyChanged(() => UnderContract);
            }
        }

        /// <summary>
        /// Contract editing is allowed until something sets CanBeContractEdited to false.
        /// </summary>
        private bool isContractEditable = true;

        public bool CanBeContractEdited
        {
            get { return isContractEditable; }
            set
            {
                if (Equals(isContractEditable, value)) return;
                isContractEditable = value;
                RaisePropertyChanged(() => CanBeContractEdited);
            }
        }

        public bool Equals(ServiceViewModel other)
        {
            // Two view models are equal here when their Code strings match by ordinal comparison.
            // This is an overload, not an override of object.Equals, so it is chosen only when the
            // argument's static type is ServiceViewModel.
            return other.Code.Equals(Code);
        }
        #endregion
    }

    /// <summary>
    /// FluentValidation rules for ServiceViewModel. Its single rule applies only when the current
    /// Status has certain sub-status codes.
    /// </summary>
    public class ServiceViewModelValidator : AbstractValidator<ServiceViewModel>
    {
        public ServiceViewModelValidator()
        {
            // When Status is null, the null-conditional yields null, neither comparison matches,
            // and the nested rule is skipped. For example, a line with no status passes even with
            // empty notes.
            When(x => x.Status?.SAPZCode == "DS0005" || x.Status?.SAPZCode == "DS0004", () =>
            {
                // NotEmpty fails for a null string, an empty string or a string of only
                // whitespace. With status "DS0005", notes of "  " are rejected.
                RuleFor(x => x.ExternalNotes).NotEmpty();
            });

        }
    }
}
