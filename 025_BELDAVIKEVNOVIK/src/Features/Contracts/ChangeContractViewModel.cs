/*
 * Holds the editable state of one contract change request for WPF binding and validates it with
 * FluentValidation. Each property setter stores a value and raises PropertyChanged only when the
 * value differs. The lists of types, priorities and months are read from the shared ReferenceData
 * singleton. ChangeContractViewModelValidator requires a type, a month, a priority, notes and an
 * interval above zero. ClearContractForm resets exactly those fields, and RefreshValidation
 * announces some of them again so their bindings read them anew.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FluentValidation;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Model;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.Contracts
{
    public class ChangeContractViewModel : ValidatedViewModel
    {
        #region Fields

        private int _contractChangeInterval;
        private IMonth _selectedMonth;
        private IContractChangeType _selectedContractChangeType;
        private IContractChangePriority _selectedContractChangePriority;
        private string _contractChangeNotes;
        private string _serialNumber;
        private Service _service;
        private bool _alreadyEdited;
        private bool _markedAsDeleted;
        #endregion


        /// <summary>
        /// InitValidation comes from the ValidatedViewModel base and runs once per instance, before
        /// any property is set.
        /// </summary>
        public ChangeContractViewModel()
        {
            InitValidation();
        }

        #region Properties

        /// <summary>
        /// Each read builds a fresh list from ReferenceData; when the source collection is null,
        /// the ?. yields null rather than an empty list.
        /// </summary>
        public IList<IContractChangeType> ContractTypes => DSMUtilities.ReferenceData.Instance.ContractChangeTypes?.ToList();

        public IList<IContractChangePriority> ContractPriorities => DSMUtilities.ReferenceData.Instance.ContractChangePriorities?.ToList();
        public IEnumerable<IMonth> Months => DSMUtilities.ReferenceData.Instance.Months?.ToList();
        public IMonth SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                // Interface-typed values compare by reference here, so picking the same
                // reference-data object again raises no change.
                if (_selectedMonth == value)
                {
                    return;
                }
                _selectedMonth = value;
                RaisePropertyChanged("SelectedMonth");
            }
        }
        public IContractChangeType SelectedContractChangeType
        {
            get { return _selectedContractChangeType; }
            set
            {
                if (_selectedContractChangeType == value)
                {
                    return;
                }
                _selectedContractChangeType = value;
                RaisePropertyChanged("SelectedContractChangeType");
            }
        }
        /// <summary>
        /// Raises PropertyChanged for month, notes and interval without changing them, so their
        /// bindings read them again; type and priority are not included.
        /// </summary>
        public void RefreshValidation()
        {
            this.RaisePropertyChanged(() => SelectedMonth);
            this.RaisePropertyChanged(() => ContractChangeNotes);
            this.RaisePropertyChanged(() => ContractChangeInterval);
        }
        public IContractChangePriority SelectedContractChangePriority
        {
            get { return _selectedContractChangePriority; }
            set
            {
                if (_selectedContractChangePriority == value)
                {
                    return;
                }
                _selectedContractChangePriority = value;
                RaisePropertyChanged("SelectedContractChangePriority");
            }
        }
        public int ContractChangeInterval
        {
            get { return _contractChangeInterval; }
            set
            {
                // Equals compares the boxed values, so setting the same number again raises
                // nothing.
                if (Equals(_contractChangeInterval, value))
                {
                    return;
                }
                _contractChangeInterval = value;
                // IsFrequencyValid is derived from this value, so its change is announced together
                // with it.
                RaisePropertyChanged("IsFrequencyValid");
                RaisePropertyChanged("ContractChangeInterval");
                RaisePropertyChanged(() => ContractChangeInterval);
            }
        }
        public string ContractChangeNotes
        {
            get { return _contractChangeNotes; }
            set
            {
                // string.Equals treats null and empty as different, so switching between them
                // still raises a change.
                if (string.Equals(_contractChangeNotes, value))
                {
                    return;
                }
                _contractChangeNotes = value;
                RaisePropertyChanged("ContractChangeNotes");
            }
        }
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (string.Equals(_serialNumber, value))
                {
                    return;
                }
                _serialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
        }
        public Service Service
        {
            get { return _service; }
            set
            {
                if (_service == value)
                {
                    return;
                }
                _service = value;
                RaisePropertyChanged("Service");
            }
        }
        public bool AlreadyEdited
        {
            get { return _alreadyEdited; }
            set
            {
                if (Equals(_alreadyEdited, value))
                {
                    return;
                }
                _alreadyEdited = value;
                RaisePropertyChanged("AlreadyEdited");
            }
        }
        public bool MarkedAsDeleted
        {
            get { return _markedAsDeleted; }
            set
            {
                if (Equals(_markedAsDeleted, value))
                {
                    return;
                }
                _markedAsDeleted = value;
                RaisePropertyChanged("MarkedAsDeleted");
            }
        }

        #endregion

        /// <summary>
        /// Zero, which is both the default and the value ClearContractForm sets, counts as invalid,
        /// as does any negative interval; this matches the validator's GreaterThan(0) rule.
        /// </summary>
        public bool IsFrequencyValid => ContractChangeInterval > 0;


        /// <summary>
        /// Only flags the item through MarkedAsDeleted; nothing here removes it from a collection.
        /// </summary>
        public ICommand RemoveContract => new RelayCommand(() => MarkedAsDeleted = true);

        /// <summary>
        /// Clearing goes through the properties rather than the fields, so each cleared value
        /// raises PropertyChanged; SerialNumber, Service, AlreadyEdited and MarkedAsDeleted keep
        /// their values.
        /// </summary>
        public void ClearContractForm()
        {
            ContractChangeNotes = null;
            ContractChangeInterval = 0;
            SelectedMonth = null;
            SelectedContractChangePriority = null;
            SelectedContractChangeType = null;
        }
    }

    /// <summary>
    /// NotEmpty fails for null selections and for notes that are null, empty or only whitespace,
    /// and an interval of 0 fails GreaterThan(0).
    /// </summary>
    public class ChangeContractViewModelValidator : AbstractValidator<ChangeContractViewModel>
    {
        public ChangeContractViewModelValidator()
        {
            RuleFor(x => x.SelectedContractChangeType).NotEmpty();
            RuleFor(x => x.SelectedMonth).NotEmpty();
            RuleFor(x => x.SelectedContractChangePriority).NotEmpty();
            RuleFor(x => x.ContractChangeInterval).NotNull();
            RuleFor(x => x.ContractChangeInterval).GreaterThan(0);
            RuleFor(x => x.ContractChangeNotes).NotEmpty();
        }
    }
}
