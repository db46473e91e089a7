/*
 * Models one serviced device as a change-tracked object, with flags, codes and notes alongside
 * child objects and observable collections for services, spare parts and contracts. Each setter
 * returns early on an equal value; otherwise it stores the value, sets IsChanged and calls
 * RaisePropertyChanged. Strings compare ordinally, value types through Equals, and children and
 * collections by reference. LegalForTrade is computed from the current LegalVerification rather
 * than stored, so its notification comes from the LegalVerification setter. Edits made inside a
 * child object or collection do not pass through these setters.
 */
using BELDAVIK.EVNOVIK.Core.MVVM;
using System;
using System.Collections.ObjectModel;

namespace BELDAVIK.EVNOVIK.Model
{
    public class ServicedDevice : ChangingObject
    {
        /// <summary>
        /// Initialised here rather than in the constructor, so it bypasses the Contracts setter and
        /// does not set IsChanged.
        /// </summary>
        private ObservableCollection<ContractData> _contracts = new ObservableCollection<ContractData>();

        /// <summary>
        /// These assignments run through the property setters, and each replaces a null field with
        /// a new instance. A newly constructed device therefore already has IsChanged set to true
        /// and has called RaisePropertyChanged five times.
        /// </summary>
        public ServicedDevice()
        {
            Details = new DeviceDetails();
            Services = new ObservableCollection<Service>();
            SpareParts = new ObservableCollection<SparePart>();
            BreakFixDetail = new BreakFixDetail();
            LegalVerification = new LegalVerification();
        }

        private DeviceLevelStatus _status;

        public DeviceLevelStatus Status
        {
            get { return _status; }
            set
            {
                // object.Equals returns true when both sides are null, false when only one is, and
                // otherwise uses the DeviceLevelStatus Equals. An equal status therefore leaves
                // IsChanged untouched.
                if (Equals(_status, value))
                    return;
                _status = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// Updated, Serviced, Completed and AddedNewlyToCSA share one pattern: assigning the
        /// current value does nothing. Any flip, including a flip back to the earlier value, sets
        /// IsChanged to true.
        /// </summary>
        private bool _updated;

        public bool Updated
        {
            get { return _updated; }
            set
            {
                if (Equals(_updated, value))
                    return;
                _updated = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Updated));
            }
        }

        private DeviceDetails _details;

        public DeviceDetails Details
        {
            get { return _details; }
            set
            {
                // Reference comparison means a different DeviceDetails with identical contents
                // still counts as a change. Edits to the existing instance's own properties never
                // reach this setter.
                if (ReferenceEquals(_details, value))
                    return;
                _details = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Details));
            }
        }

        private ObservableCollection<Service> _services;

        public ObservableCollection<Service> Services
        {
            get { return _services; }
            set
            {
                // Only replacing the collection instance sets IsChanged here. Adding or removing
                // items in the current collection does not go through this setter.
                if (ReferenceEquals(_services, value))
                    return;
                _services = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Services));
            }
        }

        private ObservableCollection<SparePart> _spareParts;

        public ObservableCollection<SparePart> SpareParts
        {
            get { return _spareParts; }
            set
            {
                if (ReferenceEquals(_spareParts, value))
                    return;
                _spareParts = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(SpareParts));
            }
        }

        private BreakFixDetail _breakFixDetail;

        public BreakFixDetail BreakFixDetail
        {
            get { return _breakFixDetail; }
            set
            {
                if (ReferenceEquals(_breakFixDetail, value))
                    return;
                _breakFixDetail = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(BreakFixDetail));
            }
        }

        private LegalVerification _legalVerification;

        public LegalVerification LegalVerification
        {
            get { return _legalVerification; }
            set
            {
                if (ReferenceEquals(_legalVerification, value))
                    return;
                _legalVerification = value;
                IsChanged = true;
                // LegalForTrade is derived from this object, so its notification is raised
                // together with LegalVerification's. This setter is the only place in this class
                // that announces LegalForTrade.
                RaisePropertyChanged(nameof(LegalForTrade));
                RaisePropertyChanged(nameof(LegalVerification));
            }
        }

        /// <summary>
        /// True only when LegalVerificationActionName is non-empty and differs from "No Action
        /// Taken" under a current-culture, case-insensitive comparison. Null, "" and "no action
        /// taken" all give false, and any other name gives true.
        /// </summary>
        public bool LegalForTrade
        {
            get
            {
                return !string.IsNullOrEmpty(LegalVerification.LegalVerificationActionName)
                    && !LegalVerification.LegalVerificationActionName.Equals("No Action Taken", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// A new instance is always a different reference, so the setter always stores it, sets
        /// IsChanged and raises both LegalForTrade and LegalVerification.
        /// </summary>
        public void ClearLegalForTrade()
        {
            LegalVerification = new LegalVerification();
        }

        /// <summary>
        /// The legal-verification code, notes and date are stored on the device itself and are not
        /// read by LegalForTrade.
        /// </summary>
        private string _legalVerificationCode;
        public string LegalVerificationCode
        {
            get { return _legalVerificationCode; }
            set
            {
                // String fields in this class start as null, so assigning "" for the first time
                // counts as a change under the ordinal comparison.
                if (string.Equals(_legalVerificationCode, value, StringComparison.Ordinal))
                    return;
                _legalVerificationCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(LegalVerificationCode));
            }
        }

        private string _legalVerificationNotes;
        public string LegalVerificationNotes
        {
            get { return _legalVerificationNotes; }
            set
            {
                if (string.Equals(_legalVerificationNotes, value, StringComparison.Ordinal))
                    return;
                _legalVerificationNotes = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(LegalVerificationNotes));
            }
        }

        private DateTime? _legalverificationdate;
        public DateTime? LegalVerificationDate
        {
            get { return _legalverificationdate; }
            set
            {
                if (Nullable.Equals(_legalverificationdate, value))
                    return;
                _legalverificationdate = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(LegalVerificationDate));
            }
        }

        private string _statusCode;
        public string StatusCode
        {
            get { return _statusCode; }
            set
            {
                if (string.Equals(_statusCode, value, StringComparison.Ordinal))
                    return;
                _statusCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(StatusCode));
            }
        }

        private string _statusNotes;
        public string StatusNotes
        {
            get { return _statusNotes; }
            set
            {
                if (string.Equals(_statusNotes, value, StringComparison.Ordinal))
                    return;
                _statusNotes = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(StatusNotes));
            }
        }

        private bool _serviced;

        public bool Serviced
        {
            get { return _serviced; }
            set
            {
                if (Equals(_serviced, value))
                    return;
                _serviced = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Serviced));
            }
        }

        private bool _completed;

        public bool Completed
        {
            get { return _completed; }
            set
            {
                if (Equals(_completed, value))
                    return;
                _completed = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Completed));
            }
        }

        private bool _addedNewlyToCSA;

        public bool AddedNewlyToCSA
        {
            get { return _addedNewlyToCSA; }
            set
            {
                if (Equals(_addedNewlyToCSA, value))
                    return;
                _addedNewlyToCSA = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(AddedNewlyToCSA));
            }
        }

        private string _serviceCode;
        public string ServiceCode
        {
            get { return _serviceCode; }
            set
            {
                if (string.Equals(_serviceCode, value, StringComparison.Ordinal))
                    return;
                _serviceCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(ServiceCode));
            }
        }

        private string _serviceLineItem;
        public string ServiceLineItem
        {
            get { return _serviceLineItem; }
            set
            {
                if (string.Equals(_serviceLineItem, value, StringComparison.Ordinal))
                    return;
                _serviceLineItem = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(ServiceLineItem));
            }
        }

        /// <summary>
        /// Follows the same reference rule as Services: swapping in a new collection marks the
        /// device changed, while edits to items inside it do not.
        /// </summary>
        public ObservableCollection<ContractData> Contracts
        {
            get { return _contracts; }
            set
            {
                if (ReferenceEquals(_contracts, value))
                    return;
                _contracts = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Contracts));
            }
        }
    }
}
