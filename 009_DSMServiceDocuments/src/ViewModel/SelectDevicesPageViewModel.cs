/*
 * Drives the device-selection wizard page. The user adds devices for the document's customer
 * through a dialog and removes selected ones. Each add or remove keeps three things in step:
 * ServiceDocumentData.Devices, which the page shows, the queue's primary and secondary devices,
 * and the DeviceAdded/DeviceRemoved listeners. The device that was the queue's primary at
 * construction can never be removed. In single-device mode, adding is offered only while the list
 * is empty.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using DSMServiceDocuments.Common;
using DSMServiceDocuments.Data;
using DSMUtilities;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using IDevice = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice;

namespace DSMServiceDocuments.ViewModel
{
    public class SelectDevicesPageViewModel : ServiceDocumentWizardViewModelBase
    {
        #region Enums

        public enum DeviceSelectionMode
        {
            SingleDevice,
            MultipleDevices
        }

        #endregion Enums

        #region Fields

        private DelegateCommand _addDeviceCommand;
        private DelegateCommand _removeDeviceCommand;
        private IServiceDocumentQueue _serviceDocumentQueue;
        private IDevice _primaryDevice;
        private Data.Device _selectedDevice;

        #endregion Fields

        #region Constructors

        public SelectDevicesPageViewModel(ServiceDocumentData serviceDocumentData, DeviceSelectionMode selectionMode,
            Boolean canRemoveDevices, IServiceDocumentQueue serviceDocumentQueue)
        {
            ServiceDocumentData = serviceDocumentData;
            SelectionMode = selectionMode;
            CanRemoveDevices = canRemoveDevices;
            _serviceDocumentQueue = serviceDocumentQueue;
            // A snapshot taken once. CanRemoveDevice compares against it, so later changes to the
            // queue's primary do not alter which device is protected.
            _primaryDevice = serviceDocumentQueue.PrimaryDevice;
        }

        #endregion Constructors

        #region Events

        public event DeviceAddedEventHandler DeviceAdded;
        public event DeviceRemovedEventHandler DeviceRemoved;

        #endregion Events

        #region Properties

        private Boolean CanRemoveDevices { get; set; }

        private DeviceSelectionMode SelectionMode { get; set; }

        private ServiceDocumentData ServiceDocumentData { get; set; }

        public ObservableCollection<Data.Device> Devices
        {
            // This is the document's own collection, so adds and removes here change
            // ServiceDocumentData directly.
            get { return ServiceDocumentData.Devices; }
        }

        public override String DisplayName
        {
            get { return ServiceDocumentWizardPageTitle.SELECT_DEVICES; }
        }

        #endregion Properties

        #region COMMANDS

        public ICommand AddDeviceCommand
        {
            get
            {
                return _addDeviceCommand ??
                       (_addDeviceCommand = new DelegateCommand(AddDevice, CanAddDevice));
            }
        }

        /// <summary>
        /// SingleDevice with 0 devices gives true and with 1 gives false. MultipleDevices always
        /// gives true.
        /// </summary>
        private Boolean CanAddDevice()
        {
            return (ServiceDocumentData.Devices.Count == 0 ||
                    SelectionMode == DeviceSelectionMode.MultipleDevices);
        }

        private void AddDevice()
        {
            // Rechecked here, so the dialog is not opened when adding is not allowed, even if the
            // command is executed directly.
            if (CanAddDevice())
            {
                AddDevicesView addDevicesView = new AddDevicesView();
                // The dialog receives the customer ID and the serial numbers already on the
                // document.
                addDevicesView.Initialize(ServiceDocumentData.Customer.CustomerID,
                    ServiceDocumentData.Devices.Select(x => x.SerialNumber).ToList());

                if (addDevicesView.ShowDialog().GetValueOrDefault())
                {
                    List<String> selectedSerialNumberList = addDevicesView.SelectedDeviceSerialNumberList;

                    IProxy<IDeviceProcess> deviceProcess =
                        DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

                    // Each chosen serial is looked up separately through the same proxy. A lookup
                    // that returns null is skipped without any message.
                    foreach (String serialNumber in selectedSerialNumberList)
                    {
                        IDevice newDevice = deviceProcess.Call(x =>
                            x.GetDeviceByCustomerAndSerialNumber(ServiceDocumentData.Customer.CustomerID,
                                serialNumber));
                        if (newDevice != null)
                        {
                            Data.Device device = ServiceDocumentData.NewDevice();
                            device.LoadFromDeviceBO(newDevice);
                            ServiceDocumentData.Devices.Add(device);
                            if (_serviceDocumentQueue != null)
                            {
                                // The first device added to a queue with no primary becomes the
                                // primary; later devices are appended to the secondaries.
                                if (_serviceDocumentQueue.PrimaryDevice == null) // how we know if the queue was empty
                                {
                                    _serviceDocumentQueue.PrimaryDevice = newDevice;
                                }
                                else
                                {
                                    _serviceDocumentQueue.SecondaryDevices.Add(newDevice);
                                }
                            }

                            if (DeviceAdded != null)
                                DeviceAdded(device);
                        }
                    }
                }
            }
        }

        public Data.Device SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                _selectedDevice = value;

                // CanRemoveDevice depends on the selection, so bindings are told to re-read it.
                RaisePropertyChanged(() => CanRemoveDevice);
            }
        }

        public ICommand RemoveDeviceCommand
        {
            // No can-execute predicate is given; RemoveDevice checks CanRemoveDevice itself.
            get { return _removeDeviceCommand ?? (_removeDeviceCommand = new DelegateCommand(RemoveDevice)); }
        }

        public Boolean CanRemoveDevice
        {
            // The comparison is by serial number against the constructor snapshot, so the original
            // primary device stays on the list.
            get { return CanRemoveDevices && SelectedDevice != null && SelectedDevice.SerialNumber != _primaryDevice.SerialNumber; }
        }

        private void RemoveDevice()
        {
            Data.Device device = SelectedDevice;
            if (CanRemoveDevice)
            {
                if (_serviceDocumentQueue != null)
                {
                    // Removing the queue's primary promotes the first secondary. For example,
                    // primary A with secondaries [B, C] becomes primary B with secondaries [C].
                    // With no secondaries, the primary is left null.
                    if (_serviceDocumentQueue.PrimaryDevice != null &&
                        _serviceDocumentQueue.PrimaryDevice.SerialNumber == device.SerialNumber)
                    {
                        _serviceDocumentQueue.PrimaryDevice = null;
                        if (_serviceDocumentQueue.SecondaryDevices.Count > 0)
                        {
                            IDevice newPrimaryDevice = _serviceDocumentQueue.SecondaryDevices[0];
                            _serviceDocumentQueue.SecondaryDevices.Remove(newPrimaryDevice);
                            _serviceDocumentQueue.PrimaryDevice = newPrimaryDevice;
                        }
                    }
                    else if (_serviceDocumentQueue.SecondaryDevices.Any(x => x.SerialNumber == device.SerialNumber))
                    {
                        // Only the first secondary with that serial number is removed.
                        _serviceDocumentQueue.SecondaryDevices.Remove(
                            _serviceDocumentQueue.SecondaryDevices.Where(x => x.SerialNumber == device.SerialNumber)
                                .First());
                    }
                }
                // The queue is updated before the device leaves the observable list, and listeners
                // are told last.
                Devices.Remove(device);
                if (DeviceRemoved != null)
                    DeviceRemoved(device);
            }
        }
        #endregion COMMANDS

        public delegate void DeviceAddedEventHandler(Data.Device newDevice);
        public delegate void DeviceRemovedEventHandler(Data.Device removedDevice);
    }
}
