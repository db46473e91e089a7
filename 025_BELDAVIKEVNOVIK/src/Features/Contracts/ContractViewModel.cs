/*
 * Wraps one contract service item as a bindable row for display. The constructor copies the SST
 * code, frequency, line item and contract ids from the contract object and derives labour and
 * parts coverage from its insurance indicator. It also looks up descriptions in the shared
 * ReferenceData and records whether the SST appears in the supplied list. Computed properties turn
 * that state into display text and a border colour, and setters announce dependent computed
 * properties when their source changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.Contracts
{
    public class ContractViewModel : BELDAVIK.EVNOVIK.Core.MVVM.ViewModel
    {
        private bool _isPartOfTheCsa;

        private string _sst;
        private string _lineItemId;
        private string _sstDescription;
        private string _type;
        /// <summary>
        /// These indicator values are compared with ordinal == against the contract's
        /// InsuranceIndicator in the constructor.
        /// </summary>
        private readonly string _labourIndicatorFull = "FULL";
        private readonly string _labourIndicatorLabour = "LABO";
        /// <summary>
        /// The constructor replaces this with a copy of the plan's target dates, which TargetDates
        /// later filters.
        /// </summary>
        private readonly List<DateTime> _targetDates = new List<DateTime>();
        private int _frequency;
        private bool _laborCoverage;
        private bool _partsCoverage;
        private string _contractId;
        public ContractViewModel(IContractServiceIObject _contract, IList<Tuple<string, string>> ssts)
        {
            SST = _contract.ServiceSubType.SSTCode;
            Frequency = _contract.ServiceSubType.ServicePlan.Frequency;
            LineItemId = _contract.LineItemId;
            // FULL gives both parts and labour coverage, LABO gives labour only, and any other
            // value, including null, gives neither.
            PartsCoverage = _contract.InsuranceIndicator == _labourIndicatorFull;
            LaborCoverage = _contract.InsuranceIndicator == _labourIndicatorFull || _contract.InsuranceIndicator == _labourIndicatorLabour;
            ContractId = _contract.ServiceSubType.ServicePlan.Contract.SAPContractId;
            // SST is the lookup key, so it must be set before this line; if no reference entry
            // matches, the description stays null instead of throwing.
            SSTDescription = DSMUtilities.ReferenceData.Instance.ServiceSubTypes.FirstOrDefault(g => g.Code == SST)?.Description;
            Type = DSMUtilities.ReferenceData.Instance.ContractTypes.FirstOrDefault(x => x.Code == _contract.ServiceSubType.ItemCategory)?.Description;
            // True when any tuple's Item1 equals the SST code exactly; Item2 is not consulted.
            IsPartOfTheCSA = ssts.Count(x => x.Item1 == SST) > 0;
            _targetDates = _contract.ServiceSubType.ServicePlan.Dates.Select(h => h.TargetDate).ToList();
        }

        public string SST
        {
            get { return _sst; }
            set
            {
                // Ordinal comparison, so any difference in case counts as a change.
                if (string.Equals(_sst, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sst = value;
                RaisePropertyChanged("SST");
            }
        }
        public string LineItemId
        {
            get { return _lineItemId; }
            set
            {
                if (string.Equals(_lineItemId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _lineItemId = value;
                RaisePropertyChanged("LineItemId");
            }
        }

        public string SSTDescription
        {
            get { return _sstDescription; }
            set
            {
                if (string.Equals(_sstDescription, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sstDescription = value;
                RaisePropertyChanged("SSTDescription");
            }
        }
        public string Type
        {
            get { return _type; }
            set
            {
                if (string.Equals(_type, value, StringComparison.Ordinal))
                {
                    return;
                }
                _type = value;
                RaisePropertyChanged("Type");
            }
        }
        public bool IsPartOfTheCSA
        {
            get { return _isPartOfTheCsa; }
            set
            {
                if (Equals(_isPartOfTheCsa, value))
                {
                    return;
                }
                _isPartOfTheCsa = value;
                // BorderBrush depends on this flag, so its change is raised too and the border
                // colour updates.
                RaisePropertyChanged("BorderBrush");
                RaisePropertyChanged("IsPartOfTheCSA");
                RaisePropertyChanged(() => BorderBrush);
            }
        }
        public int Frequency
        {
            get { return _frequency; }
            set
            {
                if (Equals(_frequency, value))
                {
                    return;
                }
                _frequency = value;
                // FrequencyTitle embeds Frequency, so it is refreshed along with it.
                RaisePropertyChanged("FrequencyTitle");
                RaisePropertyChanged("Frequency");
            }
        }
        public bool LaborCoverage
        {
            get { return _laborCoverage; }
            set
            {
                if (Equals(_laborCoverage, value))
                {
                    return;
                }
                _laborCoverage = value;
                RaisePropertyChanged("LaborCoverage");

            }
        }
        public bool PartsCoverage
        {
            get { return _partsCoverage; }
            set
            {
                if (Equals(_partsCoverage, value))
                {
                    return;
                }
                _partsCoverage = value;
                RaisePropertyChanged("PartsCoverage");
            }
        }

        public string ContractId
        {
            get { return _contractId; }
            set
            {
                if (string.Equals(_contractId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _contractId = value;
                RaisePropertyChanged("ContractId");
            }
        }

        /// <summary>
        /// Keeps only dates strictly after the current time, sorts them ascending and shows the
        /// first three as month-year pairs. For example, with two past and five future dates only
        /// the three earliest future ones appear, and with none the result is an empty string. No
        /// setter raises a change for it, so it is computed only when a binding reads it.
        /// </summary>
        public string TargetDates => string.Join(", ", _targetDates.Where(y => y > DateTime.Now).OrderBy(h => h).Take(3).Select(g => g.Date.ToString("MM-yy")));

        /// <summary>
        /// A new brush is created on each read: the RGB green 102,204,51 for items in the CSA list,
        /// red otherwise.
        /// </summary>
        public Brush BorderBrush => new SolidColorBrush(IsPartOfTheCSA ? Color.FromRgb(102, 204, 51) : Colors.Red);

        /// <summary>
        /// The translated text for the key is used as a format string, with Frequency as argument
        /// {0}.
        /// </summary>
        public string FrequencyTitle => string.Format(TranslationDictionary.GetText("EVNOVIK_CONTRACTCHANGE_FREQUENCYVALUE"), Frequency);
    }
}
