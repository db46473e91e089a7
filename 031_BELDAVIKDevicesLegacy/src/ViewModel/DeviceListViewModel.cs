/*
 * Loads a device list through a service proxy call, filters it in the view model and exposes it as
 * one page, reloading it once filter changes settle. The first read of DeviceList starts the load.
 * ResetDevicesAction fetches a table under a shared lock and turns its rows into LightDevice
 * items. ResetDevicesCallback then keeps only the items that pass every filter condition. Filter
 * changes arrive through FilterPropertyChanged and restart an 800 ms timer, so a burst of changes
 * causes a single reload.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core.ViewModels;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.Controls;
using VALTEMEX.Core;
using BELDAVIK.Devices.Legacy.Dto;
using IDevice = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DeviceListViewModel : DsmBasePageableViewModel<LightDevice>, INotifyFilterPropertyChangedListener
    {
        /// <summary>
        /// Static, so device list fetches are serialized across every instance of this view model.
        /// </summary>
        private static readonly object LockObject = new object();

        private Timer _timer;
        private bool _isSapUser;

        /// <summary>
        /// Stays null when no customer location number was passed, and is then handed to
        /// GetFastDeviceList as is.
        /// </summary>
        private readonly IEnumerable<ITerritory> _territories;

        private readonly IEnumerable<string> _salesOrgList;

        /// <summary>
        /// Set on the first read of DeviceList; until then, filter changes start no reload timer.
        /// </summary>
        private bool _loaded;
        private DataGridSelectionMode _dataGridSelectionMode;
        private ObservableCollection<LightDevice> _deviceList;
        private IDevice _selectedDevice;
        private LightDevice _selectedLightDevice;
        public bool IsSapUser
        {
            get { return _isSapUser; }
            set
            {
                _isSapUser = value;
                RaisePropertyChanged(() => IsSapUser);
            }
        }

        public DataGridSelectionMode DataGridSelectionMode
        {
            get
            {
                return _dataGridSelectionMode;
            }
            set
            {
                _dataGridSelectionMode = value;
                RaisePropertyChanged(() => DataGridSelectionMode);
            }
        }

        public DeviceListViewModel(bool isSapUser = false, ICommand deviceSelectedCommand = null, 
            string customerLocationNumber = null)
        {
            _loaded = false;
            
            IsSapUser = isSapUser;
            DeviceSelectedCommand = deviceSelectedCommand;

            if (customerLocationNumber != null)
            {
                _territories = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>().Call(x =>
                        x.GetTerritoriesByCustomerLocationNumber(customerLocationNumber)
                );
            }

            if (isSapUser)
            {
                var user = DSMUtilities.Utilities.GetUserInformation();
                _salesOrgList =
                    DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesOrgProcess>()
                        .Call(x => x.GetAllSalesOrgs())
                        .Select(s => s.SalesOrgCommonName);
            }

            DeviceList = new ObservableCollection<LightDevice>();
            // A single page size of int.MaxValue makes the whole filtered list one page, which
            // matches CurrentPage returning DeviceList itself.
            PagingSizes = new List<PageSizeItem> { new PageSizeItem(int.MaxValue) };
            // The filter gets this instance so it can call FilterPropertyChanged when its values
            // change.
            Filter = new DeviceListFilterViewModel<LightDevice>(this);
        }

        /// <summary>
        /// The session is closed, the error logged and the view returned to idle for any failure,
        /// but only SqlException shows a message.
        /// </summary>
        protected virtual void AsyncExceptionOccurred(object sender, EventArgs<Exception> e)
        {
            Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession());
            Logger.Error("Error loading device list view: {0}", e.Argument);

            if (e.Argument is System.Data.SqlClient.SqlException)
            {
                MessageBox.Show(TranslationDictionary.GetText("WPF_MSGBOX_LOAD_DEVICES_EXCEPTION_OCCURED"));
            }

            SetIdle();
        }

        protected IProxyFactory Factory { get; private set; }

        public ObservableCollection<LightDevice> DeviceList
        {
            get
            {
                // ResetDevices only starts the load, so later reads return this same collection,
                // which is filled when ResetDevicesCallback runs.
                if (!_loaded)
                {
                    ResetDevices();
                    _loaded = true;
                }

                return _deviceList;
            }
            private set { _deviceList = value; }
        }

        public DeviceListFilterViewModel<LightDevice> Filter { get; set; }

        public void FilterPropertyChanged()
        {
            StartResetTimer();
        }

        public override ObservableCollection<LightDevice> CurrentPage
        {
            get { return DeviceList; }
        }

        public override int TotalRecords
        {
            // Counts devices left after filtering, or 0 when the list is null.
            get { return DeviceList?.Count ?? 0; }
        }

        // ReSharper disable once InconsistentNaming
        protected void ResetDevices(Action callback = null)
        {
            // The busy state is ended by SetIdle, either in ResetDevicesCallback or in
            // AsyncExceptionOccurred.
            SetBusy();

            // The proxy wraps this view model, so ResetDevicesAction runs through BeginCall and
            // its result goes to ResetDevicesCallback along with the caller's callback.
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy(this);
            proxy.ExceptionOccurred += AsyncExceptionOccurred;
            proxy.BeginCall(x => x.ResetDevicesAction(), (x) => ResetDevicesCallback(x, callback));
        }

        private IList<LightDevice> ResetDevicesAction()
        {
            lock (LockObject)
            {
                // Factory is assigned here on each load and is later used by SelectedDevice and
                // AsyncExceptionOccurred.
                Factory = DSMUtilities.Proxy.Current.Factory;
                var deviceTable = Factory.CreateProxy<IDeviceProcess>().Call(x =>

                    x.GetFastDeviceList(_territories)

                );

                return
                    // Important: force evaluation of lazy enumerable
                    deviceTable.Rows.Cast<DataRow>().Select(row => new LightDevice(row)).ToList();
            }
        }

        protected virtual void ResetDevicesCallback(IList<LightDevice> devices, Action callback)
        {
            // The existing collection is cleared and refilled rather than replaced, so anything
            // bound to DeviceList keeps working with the same instance.
            DeviceList.Clear();

            var conditions = Filter.GetFilterConditions();

            // A device is kept only if every condition returns true, and an empty condition list
            // keeps all devices; with two conditions, a device passing only one is dropped.
            foreach (var device in devices.Where(x => conditions.All(c => c(x))))
            {
                DeviceList.Add(device);
            }

            SetIdle();

            // The caller's callback runs after the list is refilled and the view is idle.
            if (callback != null)
            {
                callback();
            }
        }

        public IDevice SelectedDevice
        {
            get
            {
                // The full device is fetched by customer location number and serial number, then
                // cached until SelectedLightDevice changes; it stays null while no row is
                // selected.
                if (_selectedDevice == null && _selectedLightDevice != null)
                {
                    var proxy = Factory.CreateProxy<IDeviceProcess>();
                    _selectedDevice = proxy.Call(x =>
                        x.GetDeviceByCustomerAndSerialNumber(_selectedLightDevice.CustomerLocationNumber, _selectedLightDevice.SerialNumber)
                    );
                }

                return _selectedDevice;
            }
        }

        public virtual LightDevice SelectedLightDevice
        {
            get { return _selectedLightDevice; }
            set
            {
                _selectedLightDevice = value;
                // Dropping the cached device makes the next read of SelectedDevice fetch the
                // device for the new row.
                _selectedDevice = null;

                RaisePropertyChanged(() => SelectedLightDevice);
            }
        }

        protected bool FilterResetDisabled { get; set; }

        private void StartResetTimer()
        {
            // Disposing the pending timer restarts the wait; changes at 0, 500 and 1000 ms give
            // one reload at about 1800 ms.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            // No reload is scheduled before the first load or while FilterResetDisabled is set.
            if(_loaded && !FilterResetDisabled)
            {
                // Created stopped, then started, so the callback's state is the timer itself.
                _timer = new Timer(FilterTimerTick);
                _timer.Change(800, Timeout.Infinite);
            }
        }

        private void FilterTimerTick(object state)
        {
            // Timer callbacks run on a pool thread, so the work is moved to the UI thread, where
            // _timer and DeviceList are used.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // A tick from a timer that was already replaced or cleared is ignored.
                if (!ReferenceEquals(state, _timer))
                    return;

                _timer.Dispose();
                _timer = null;

                ResetDevices();
            });
        }

        public ICommand DeviceSelectedCommand { get; set; }

        public void UpdateDeviceList(Action callback = null)
        {
            // This is the public way to reload; the callback runs once the list is refilled.
            ResetDevices(callback);
        }
    }
}
