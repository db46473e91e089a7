/*
 * Dialog model for proposing a new serial number for a device. It loads the devices of one
 * customer location into a keyed DynamicData cache and pushes them, filtered, into the bound
 * Devices collection on the dispatcher thread. The filter predicate is rebuilt from Filter's
 * property changes after a 500 ms pause. The validator requires a non-empty proposed number
 * without certain special characters that matches no serial number in Devices. Select closes the
 * window with Saved true and can run only while IsValid holds; Cancel closes it with Saved false.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.MVVM;
using DynamicData;
using DynamicData.Binding;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using DSMUtilities;
using DSMUtilities.Localization;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Generic;
using System.Linq;
using Common = BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Features.Edit
{
    public class DeviceSerialNumberEditViewModel : ValidatedViewModel
    {
        private readonly ReadOnlyObservableCollection<IDevice> _devices;    
        private string _proposedSerialNumber;
        private bool _saved;

        public DeviceSerialNumberEditViewModel(string currentSerialNumber, string customerLocationNumber)
        {
            Title = TranslationSupport.GetText("DEVICE_PROPOSED_SN_TITLE");

            IDeviceService deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();
            // Devices are keyed by EntityId.Id, so two devices with the same id occupy one cache
            // entry and the later one replaces the earlier.
            ISourceCache<IDevice, long> sourceCache = new SourceCache<IDevice, long>(device => device.EntityId.Id);
            IObservableCache<IDevice, long> observableCache = sourceCache.AsObservableCache();

            // Fills the cache with the devices whose customer location matches the argument.
            deviceService.GetDevicesCacheByFilter(sourceCache, new DeviceFilter { CustomerLocationNumber = customerLocationNumber });

            // Throttle emits only the last Filter change in a burst, once 500 ms pass without
            // another change; each emitted change becomes a new predicate from BuildFilter.
            IObservable<Func<IDevice, bool>> filterPredicate = this.Filter
                                                                   .WhenAnyPropertyChanged()
                                                                   .Throttle(TimeSpan.FromMilliseconds(500.0))
                                                                   .Select(this.BuildFilter);

            // ObserveOnDispatcher moves changes onto the UI thread before Bind writes to _devices.
            // The argument 25 is Bind's reset threshold: a change set larger than that resets the
            // collection instead of applying item by item.
            var devicesSub = observableCache.Connect()
                                            .Filter(filterPredicate)
                                            .ObserveOnDispatcher()
                                            .Bind(out _devices, 25)
                                            .DisposeMany()
                                            .Subscribe();

            // The subscription and the cache go to Disposables so that they end together with this
            // view model.
            Disposables.AddRange(new IDisposable[] { devicesSub, sourceCache });

            // This is set after the pipeline is subscribed, so any change notification it raises
            // reaches the throttled filter stream.
            Filter.CustomerLocationNumber = customerLocationNumber;

            SerialNumber = currentSerialNumber;

            // The can-execute delegate reads IsValid, so Select is enabled only while validation
            // passes.
            Select = new Command(() =>
            {
                Saved = true;
                WPFWindowManager.Instance.CloseWindow(this);
            },
            () => IsValid);

            Cancel = new Command(() =>
            {
                Saved = false;
                WPFWindowManager.Instance.CloseWindow(this);
            });

            // Validation starts last because the validator reads Devices and ProposedSerialNumber,
            // and both are set up above.
            StartValidation();
        }

        public DeviceFilter Filter { get; } = new DeviceFilter();

        public string SerialNumber { get; }

        public string ProposedSerialNumber
        {
            get => _proposedSerialNumber;
            set
            {
                if (string.Equals(_proposedSerialNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _proposedSerialNumber = value;
                OnPropertyChanged("ProposedSerialNumber");
            }
        }

        public ReadOnlyObservableCollection<IDevice> Devices => _devices;

        public bool Saved
        {
            get => _saved;
            set
            {
                if (Equals(_saved, value))
                {
                    return;
                }

                _saved = value;
                OnPropertyChanged("Saved");
            }
        }

        /// <summary>
        /// When the filter is inactive, every device passes. When it is active, a device must
        /// contain each of the nine filter texts in its matching field, ignoring case; the filter
        /// object is read each time the predicate runs.
        /// </summary>
        private Func<IDevice, bool> BuildFilter(DeviceFilter filter)
        {
            Func<IDevice, bool> filterPredicate;

            if (!filter.IsActive)
            {
                filterPredicate = device => true;
            }
            else
            {
                // An empty filter text puts no limit on its field, because Contains with an empty
                // value returns true. For example, SerialNumber "ab" with every other text empty
                // keeps a device "XAB12".
                filterPredicate = device => device.SerialNumber.Contains(filter.SerialNumber, StringComparison.OrdinalIgnoreCase) &&
                                            device.DepartmentName.Contains(filter.DepartmentName, StringComparison.OrdinalIgnoreCase) &&
                                            device.SystemName.Contains(filter.SystemName, StringComparison.OrdinalIgnoreCase) &&
                                            device.AssetNumber.Contains(filter.AssetNumber, StringComparison.OrdinalIgnoreCase) &&
                                            device.AlternateAssetID.Contains(filter.AlternateAssetID, StringComparison.OrdinalIgnoreCase) &&
                                            device.ReferenceProductDescription.Contains(filter.ReferenceProductDescription, StringComparison.OrdinalIgnoreCase) &&
                                            device.Building.Contains(filter.Building, StringComparison.OrdinalIgnoreCase) &&
                                            device.Floor.Contains(filter.Floor, StringComparison.OrdinalIgnoreCase) &&
                                            device.Room.Contains(filter.Room, StringComparison.OrdinalIgnoreCase);
            }

            return filterPredicate;
        }

        public ICommand Select { get; }

        public ICommand Cancel { get; }
    }

    public class DeviceSerialNumberEditViewModelValidator : AbstractValidator<DeviceSerialNumberEditViewModel>
    {
        public DeviceSerialNumberEditViewModelValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only values. The pattern needs at least
            // one character with none of & * , # | ; " tab, CR or LF, and \z stops a trailing
            // newline from slipping through. Must fails when any device in the bound (filtered)
            // Devices has the same serial number ignoring case, so "sn-1" clashes with "SN-1".
            // Each WithMessage applies to the rule just before it.
            RuleFor(x => x.ProposedSerialNumber)
                .NotEmpty()
                .Matches(@"^[^&*,#|;""\t\r\n]+\z")
                .WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"))
                .Must((vm, sn) => !vm.Devices.AsParallel().Any(d => d.SerialNumber.Equals(sn, StringComparison.OrdinalIgnoreCase)))
                .WithMessage(Common.TranslationDictionary.GetText("VALIDATION_PROPOSED_SERIAL_NUMBER_EXIST"));
        }
    }
}
