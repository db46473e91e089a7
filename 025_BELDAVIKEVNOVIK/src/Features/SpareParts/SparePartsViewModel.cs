/*
 * Backs the spare-parts section of a serviced device. It binds to the device's own SpareParts
 * collection, fills in part data from the spare-part service and keeps an overall validity flag.
 * The constructor's order matters: the collection is made non-null and attached to the device
 * first, then each existing part is looked up for its serialization, and only then are the
 * commands and subscriptions created. Reactive subscriptions handle edits to part number,
 * description and validity, and the service calls run on the task pool. ConsumeParts opens a
 * lookup view model bound to this instance, and OrderParts opens an order form through the device
 * view model.
 */
using VALTEMEX.Data.Core;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Features.SparePartsOrder;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.MVVM;
using DSMUtilities;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using Command = BELDAVIK.WPF.MVVM.Command;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    public class SparePartsViewModel : BELDAVIK.EVNOVIK.Core.MVVM.ViewModel
    {
        #region PRIVATE FIELDS

        public readonly Model.ServicedDevice _servicedDevice;
        private readonly IProxy<ISparePartProcess> _sparePartsProxy;
        private ServicedDeviceViewModel _servicedDeviceVM;
        
        #region PUBLIC PROPERTIES
        public ServicedDeviceViewModel ServicedDeviceVM
        {
            get => _servicedDeviceVM;
            // CanConsumeSpareParts is derived from this value, so it is announced again whenever
            // the reference changes.
            private set
            {
                if (ReferenceEquals(_servicedDeviceVM, value))
                {
                    return;
                }
                _servicedDeviceVM = value;
                RaisePropertyChanged(nameof(CanConsumeSpareParts));
                RaisePropertyChanged(nameof(ServicedDeviceVM));
            }
        }
        public bool CanConsumeSpareParts
        {
            get
            {
                // This is true only when a device view model is set and at least one of its
                // services is marked Serviced. With no services, Any returns false.
                return ServicedDeviceVM != null ? ServicedDeviceVM.ServicesVm.Services.Any(x => x.Serviced) : false;
            }
        }

        public ICommand ConsumeParts { get; private set; }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (!Equals(isVisible, value))
                {
                    isVisible = value;
                    this.RaisePropertyChanged(nameof(IsVisible));
                }
            }
        }

        private bool _isDirect;
        /// <summary>
        /// This is set once in the constructor to the inverse of the current user's distributor
        /// flag.
        /// </summary>
        public bool IsDirect
        {
            get { return _isDirect; }
            set
            {
                if (!Equals(_isDirect, value))
                {
                    _isDirect = value;
                    this.RaisePropertyChanged(nameof(IsDirect));
                }
            }
        }

        private SparePartsLookupViewModel _sparePartLookViewModel;
        public SparePartsLookupViewModel SparePartLookViewModel
        {
            get => _sparePartLookViewModel;
            set
            {
                if (ReferenceEquals(_sparePartLookViewModel, value))
                {
                    return;
                }
                _sparePartLookViewModel = value;
                RaisePropertyChanged(nameof(SparePartLookViewModel));
            }
        }
        #endregion

        /// <summary>
        /// This needs _servicedDevice and SpareParts to be set, because the command bodies read
        /// them when they run.
        /// </summary>
        private void InitCommands()
        {
            AddSparePart = new RelayCommand(() =>
            {
                // The new part copies the device serial number and takes the code of the first
                // service as its SST number, or an empty string when there are no services. It
                // then becomes SelectedSparePart.
                SpareParts.Add(new SparePart()
                {
                    DeviceSerialNumber = _servicedDevice.Details.SerialNumber,
                    SstNumber = _servicedDevice.Services.Any()
                            ? _servicedDevice.Services.FirstOrDefault()?.Code
                            : ""
                });
                SelectedSparePart = SpareParts.LastOrDefault();
            });

            OrderParts = new RelayCommand(() =>
            {
                // The order form is built from the device confirmation and paired with a lookup
                // view model in order mode. One lookup instance serves as both current and lookup
                // view model, and the order is then handed to DevicesVm.
                SparePartOrderFormViewModel order = new SparePartOrderFormViewModel(ServicedDeviceVM.Confirmation);
                SparePartsLookupViewModel sparePartsPopup = new SparePartsLookupViewModel
                {
                    SparePartOrderViewModel = order,
                    IsOrderForm = true,
                    Header = TranslationDictionary.GetText("EVNOVIK_PARTS_ORDER")
                };
                order.CurrentViewModel = order.LookupViewModel = sparePartsPopup;
                order.IsOpen = true;
                ServicedDeviceVM.DevicesVm.SparePartOrderVm = order;
            });

            RemoveSparePart = new RelayCommand<SparePart>(sparePart =>
            {
                // This removes the first entry with the same part number, which may be a different
                // instance from the argument when numbers repeat. If nothing matches, Remove gets
                // null and the list is unchanged.
                SpareParts.Remove(SpareParts.FirstOrDefault(s => s.PartNumber == sparePart.PartNumber));
            });
        }

        /// <summary>
        /// All three subscriptions are stored in the base class's Observables. Only the first new
        /// item of a Replace notification is used. Throttle passes a part-number change only after
        /// 500 ms with no further change, so continuous typing leads to a single lookup. ObserveOn
        /// moves the synchronous service call off the calling thread.
        /// </summary>
        private void SubscribeToChanges()
        {
            //Monitor changes in partnumber in order to do the validation
            Observables.Add(SpareParts.OnCollectionItemPropertyChange(p => p.PartNumber)
                .Where(p => p.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace && !string.IsNullOrEmpty(p.NewItems[0].PartNumber))
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    var part = data.NewItems[0];
                    var newPart = _sparePartsProxy.Call(x => x.GetSparePartByPartNumber(part.PartNumber, ReferenceData.Instance.Language.TwoLetterCode));
                    if (newPart != null)
                    {
                        // The result is written to the part whose number was looked up.
                        part.Description = newPart.Description;
                        part.PartDoesNotExist = false;
                    }
                    else
                        part.PartDoesNotExist = true;
                }));

            // This fires when a known part with a number gets a new Description, including the
            // write made by the lookup above, and sets DescriptionUpdated. Parts flagged
            // PartDoesNotExist are skipped.
            Observables.Add(SpareParts.OnCollectionItemPropertyChange(p => p.Description)
                .Where(p => p.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace && !p.NewItems[0].PartDoesNotExist && !string.IsNullOrEmpty(p.NewItems[0].PartNumber))
                .Throttle(TimeSpan.FromMilliseconds(1))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    data.NewItems[0].DescriptionUpdated = true;
                }));

            Observables.Add(SpareParts.OnCollectionItemPropertyChange(p => p.IsValid)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    // The aggregate is recomputed from all parts on any item's change, so it is
                    // true only when every part is valid.
                    IsValid = SpareParts.All(p => p.IsValid);
                }));
        }

        private ICommand addSparePart;
        public ICommand AddSparePart
        {
            get { return addSparePart; }
            private set
            {
                if (ReferenceEquals(addSparePart, value))
                {
                    return;
                }
                addSparePart = value;
                RaisePropertyChanged(nameof(AddSparePart));
            }
        }

        private ICommand removeSparePart;
        public ICommand RemoveSparePart
        {
            get { return removeSparePart; }
            private set
            {
                if (ReferenceEquals(removeSparePart, value))
                {
                    return;
                }
                removeSparePart = value;
                RaisePropertyChanged(nameof(RemoveSparePart));
            }
        }

        private bool isValid;
        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (!Equals(isValid, value))
                {
                    isValid = value;
                    this.RaisePropertyChanged(nameof(IsValid));
                }
            }
        }

        /// <summary>
        /// After construction this is the same instance as the device model's SpareParts, so adds
        /// and removes here change the device data directly.
        /// </summary>
        private ObservableCollection<SparePart> spareParts;
        public ObservableCollection<SparePart> SpareParts
        {
            get
            {
                return spareParts;
            }
            set
            {
                if (ReferenceEquals(spareParts, value))
                {
                    return;
                }
                spareParts = value;
                RaisePropertyChanged(nameof(SpareParts));
            }
        }

        private SparePart selectedSparePart;
        public SparePart SelectedSparePart
        {
            get { return selectedSparePart; }
            set
            {
                if (ReferenceEquals(selectedSparePart, value))
                {
                    return;
                }
                selectedSparePart = value;
                RaisePropertyChanged(nameof(SelectedSparePart));
            }
        }

        private ICommand orderParts;
        public ICommand OrderParts
        {
            get { return orderParts; }
            set
            {
                if (ReferenceEquals(orderParts, value))
                {
                    return;
                }
                orderParts = value;
                RaisePropertyChanged(nameof(OrderParts));
            }
        }

        #endregion

        /// <summary>
        /// deviceVM and its ServicedDevice are dereferenced at once, so neither may be null.
        /// </summary>
        public SparePartsViewModel(ServicedDeviceViewModel deviceVM)
        {
            ServicedDeviceVM = deviceVM;
            _sparePartsProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartProcess>();
            _servicedDevice = deviceVM.ServicedDevice;
            // A missing list is created on the device model itself rather than only locally, so
            // both sides share one collection.
            if (deviceVM.ServicedDevice.SpareParts == null)
            {
                _servicedDevice.SpareParts = new ObservableCollection<SparePart>();
            }
            SpareParts = _servicedDevice.SpareParts;

            // Each existing part is looked up synchronously by part number in the current
            // language. When the service says whether the part is serialized, that flag is copied
            // and the part's serial numbers are initialised.
            SpareParts.ForEach(x =>
            {
                var r = _sparePartsProxy.Call(y => y.GetSparePartByPartNumber(x.PartNumber, ReferenceData.Instance.Language.TwoLetterCode));
                if (r != null)
                {
                    if (r.IsSerialized.HasValue)
                    {
                        x.IsSerialized = r.IsSerialized.Value;
                        x.InitSerialNumbers(true);
                    }
                }
            });

            // An empty list counts as valid. Later changes are tracked by the IsValid
            // subscription.
            IsValid = SpareParts.Count <= 0 || SpareParts.All(p => p.IsValid);

            // Subscriptions attach to the SpareParts instance present at this point, so the
            // collection must already be final.
            InitCommands();
            SubscribeToChanges();

            // Each execution creates a fresh lookup view model for this instance and shows it. The
            // command can run only while CanConsumeSpareParts is true.
            ConsumeParts = new Command(() =>
            {
                SparePartLookViewModel = new Features.SpareParts.SparePartsLookupViewModel(this);
                IsVisible = true;
            }, () => CanConsumeSpareParts);

            IsDirect = !Utilities.GetUserInformation().IsDistributor;
        }
    }
}
