/*
 * Lets the user pick the legal-for-trade action for one serviced device and fill in that action's
 * options. The constructor filters the reference actions and options by the device's sales org.
 * SelectedAction is read back from the device's stored action name, and choosing an action
 * rebuilds MappedActionOptions through GetFields and writes the name and options to the device.
 * Edits inside any mapped option mark the work confirmation as changed, and validation passes when
 * the view is disabled or every option is valid.
 */
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities;
using FluentValidation;
using GalaSoft.MvvmLight;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    public class LegalForTradeViewModel : ValidatedViewModel
    {
        private IEnumerable<ILegalVerificationAction> _actions;
        private IEnumerable<ILegalVerificationActionOption> _actionOptions;
        private readonly WorkConfirmation _confirmation;
        private ObservableCollection<LegalVerificationActionOptionBaseType> _mappedActionOptions = new ObservableCollection<LegalVerificationActionOptionBaseType>();
        private ServicedDevice ServicedDevice { get; }

        /// <summary>
        /// A disabled view, one whose device view model lacks legal-for-trade, counts as valid
        /// whatever its options hold.
        /// </summary>
        public override bool IsValid => IsDisabled || (base.IsValid && !validationTemplate.HasErrors);

        public IEnumerable<ILegalVerificationAction> Actions
        {
            get { return _actions; }
            set
            {
                if (_actions == value)
                    return;
                _actions = value;
                // SelectedAction is derived from Actions, so it is re-announced whenever the list
                // changes.
                RaisePropertyChanged("SelectedAction");
                RaisePropertyChanged("Actions");
            }
        }

        public IEnumerable<ILegalVerificationActionOption> ActionOptions
        {
            get { return _actionOptions; }
            set
            {
                if (_actionOptions == value)
                    return;
                _actionOptions = value;
                RaisePropertyChanged("SelectedAction");
                RaisePropertyChanged("ActionOptions");
            }
        }

        public ObservableCollection<LegalVerificationActionOptionBaseType> MappedActionOptions
        {
            get { return _mappedActionOptions; }
            // Assigning null keeps the current collection but still raises a change notification.
            set { if (_mappedActionOptions == value) return; else if (value != null) { _mappedActionOptions = value; RaisePropertyChanged("SelectedAction"); RaisePropertyChanged("MappedActionOptions"); } RaisePropertyChanged(() => MappedActionOptions); }
        }

        public ILegalVerificationAction SelectedAction
        {
            get
            {
                // A legal-for-trade device gets the action whose key matches its stored action
                // name, culture-aware and case-insensitive; any other device gets the "No Action
                // Taken" entry; null if nothing matches.
                var action = ServicedDevice.LegalForTrade
                   ? Actions.FirstOrDefault(
                       a =>
                           a.Key.Equals(
                               ServicedDevice.LegalVerification.LegalVerificationActionName,
                               System.StringComparison.CurrentCultureIgnoreCase))
                   : Actions.FirstOrDefault(
                       a => a.Key.Equals("No Action Taken", System.StringComparison.CurrentCultureIgnoreCase));


                // Fills the options lazily on first read, so they appear even if the setter never
                // runs; once any option exists this is skipped.
                if (!MappedActionOptions.Any() && action != null)
                {
                    GetFields(action.Key);
                }

                return action;
            }
            set
            {
                if (SelectedAction == value)
                    return;

                // GetFields runs before the device's action name is overwritten, so stored option
                // values are reused only when the chosen key equals the saved action.
                GetFields(value.Key);
                ServicedDevice.LegalVerification.LegalVerificationActionName = value.Key;
                ServicedDevice.LegalVerification.LegalVerificationActionOptions = MappedActionOptions.ToList();

                _confirmation.IsChanged = true;
                RaisePropertyChanged("SelectedAction");
            }
        }

        public LegalForTradeViewModel(ServicedDeviceViewModel servicedDeviceVm)
        {
            {
                ServicedDevice = servicedDeviceVm.ServicedDevice;
                IsDisabled = !servicedDeviceVm.HasLegalForTrade;
                _confirmation = servicedDeviceVm.Confirmation;

                // Falls back to US01 when the device has no sales org code or the code is not a
                // name in SalesOrgCodes; a null SalesOrg, for example, gives US01.
                var salesOrgCode = ServicedDevice.Details?.SalesOrg?.Code == null || !System.Enum.IsDefined(typeof(SalesOrgCodes), ServicedDevice.Details?.SalesOrg?.Code) ? SalesOrgCodes.US01.ToString() : ServicedDevice.Details?.SalesOrg?.Code;
                
                // Where returns deferred queries, so these filters run again each time Actions or
                // ActionOptions is enumerated.
                Actions = ReferenceData.Instance.LegalVerifications.Where(a => a.SalesOrg?.Code == salesOrgCode);
                ActionOptions =
                    ReferenceData.Instance.LegalVerificationOptions.Where(o => o.LegalVerificationAction.SalesOrg?.Code == salesOrgCode);

                // Hooks each added option's PropertyChanged and unhooks removed ones; only Add and
                // Remove actions are handled.
                MappedActionOptions.CollectionChanged += (sender, args) =>
                {
                    if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                    {
                        foreach (var item in args.OldItems)
                            ((LegalVerificationActionOptionBaseType)item).PropertyChanged -= ItemOnPropertyChanged;
                    }

                    if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                    {
                        foreach (var item in args.NewItems)
                            ((LegalVerificationActionOptionBaseType)item).PropertyChanged += ItemOnPropertyChanged;
                    }
                };
            }
            InitValidation();
        }

        /// <summary>
        /// Marks the confirmation changed and re-raises MappedActionOptions for its listeners.
        /// </summary>
        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _confirmation.IsChanged = true;
            RaisePropertyChanged("MappedActionOptions");
        }

        /// <summary>
        /// Clears and rebuilds MappedActionOptions with one entry per reference option whose action
        /// name equals actionName (ordinal, case-sensitive), in reference order.
        /// </summary>
        private void GetFields(string actionName)
        {
            MappedActionOptions.Clear();

            LegalVerificationActionOptionBaseType servicedDeviceActionOption = null;

            ActionOptions.Where(r => actionName.Equals(r.LegalVerificationAction.Name)).ForEach(opt =>
            {
                // Saved options are consulted only for the action already stored on the device;
                // one is reused when both Name and DataType match.
                if (actionName == ServicedDevice.LegalVerification.LegalVerificationActionName)
                {
                    servicedDeviceActionOption = ServicedDevice.LegalVerification.LegalVerificationActionOptions?
                        .Where(o => opt.Name == o.Name && opt.DataType == o.DataType)
                        .FirstOrDefault();
                }

                if (servicedDeviceActionOption != null)
                {
                    MappedActionOptions.Add(servicedDeviceActionOption);
                    return;
                }

                // With no saved match, a fresh view model is made with no value, so a date starts
                // at its default month offset and text starts null.
                MappedActionOptions.Add(LegalVerificationActionOptionBaseType.MapOptionType(opt));
            });
        }
    }

    public class LegalForTradeViewModelValidator : AbstractValidator<LegalForTradeViewModel>
    {
        public LegalForTradeViewModelValidator()
        {
            // Every mapped option must report IsValid; an empty collection passes because All is
            // true for no items.
            RuleFor(x => x.MappedActionOptions).Must(a => a.All(o => o.IsValid));
        }
    }
}
