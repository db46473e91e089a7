/*
 * Holds the toolbar commands for the device list, reading the current selection and filter from
 * the parent DeviceSelectionViewModel each time a command runs or is asked whether it can execute.
 * Each command is built in the constructor from an action and an optional enable test. Most
 * actions wrap their work in try/catch and log failures through the located logger instead of
 * letting them escape. Dialogs open either as modal windows through WPFWindowManager or as child
 * windows inside the current window, and for adding, linked devices and history the view model is
 * disposed once the window returns.
 */
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.History;
using BELDAVIK.Devices.Features.LinkedDevices;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.MVVM;
using BELDAVIK.WPF.Navigation;
using BELDAVIK.WPF.Theme.Mahapps;
using DSMServiceDocuments.ViewModel;
using DSMServiceDocuments.View;
using DSMUtilities;
using DSMUtilities.Localization;
using DSMUtilities.ServiceTool;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.SimpleChildWindow.Utils;

namespace BELDAVIK.Devices.Features.List
{
    public class DeviceActionViewModel : ViewModel, IHasDeviceActions
    {
        private readonly DeviceSelectionViewModel _parent;
        /// <summary>
        /// Read through the parent on every access, so commands act on the row selected at that
        /// moment; it is null when nothing is selected.
        /// </summary>
        private DeviceModel SelectedDevice => _parent.SelectedDevice;
        protected readonly Castle.Core.Logging.ILogger Logger;
        private readonly IDeviceService _deviceService;

        public bool AllowPrintWorksheet { get; } = true;
        /// <summary>
        /// Both query Utilities.GetUserInformation on every read rather than caching. AddDevice and
        /// EditDevice are enabled when the user is not IsSap, or is IsSap and also IsSapPrep; for
        /// example IsSap true with IsSapPrep false disables them.
        /// </summary>
        public bool IsSapPrep => Utilities.GetUserInformation().IsSapPrep;
        public bool IsSap => Utilities.GetUserInformation().IsSap;

        public DeviceActionViewModel(DeviceSelectionViewModel parent)
        {
            Logger = ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
            _deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();

            _parent = parent;

            AddDevice = new Command(
                () =>
                {
                    try
                    {
                        var vm = new DeviceViewModel();
                        // The Saved check below runs only after this call returns, once the edit
                        // dialog has closed.
                        WPFWindowManager.Instance.ShowDialogWindow(DevicesViewList.EditDevice, vm);
                        if (vm.Saved)
                        {
                            // Stores the saved device through the service cache, then sets the
                            // parent filter's serial number to it so the list is narrowed to the
                            // device just added.
                            _deviceService.AddOrUpdateDeviceToCache(vm.SavedDevice);
                            _parent.Filter.SerialNumber = vm.SavedDevice.SerialNumber;
                        }
                        vm.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error Adding a device", ex);
                    }
                },
                () => !IsSap || IsSapPrep);

            EditDevice = new Command(
                () =>
                {
                    // Reuses the parent's double-click command, so editing from the toolbar and
                    // double-clicking a row take the same path.
                    _parent.DeviceDoubleClick.Execute(null);
                },
                () => SelectedDevice != null && (!IsSap || IsSapPrep));

            ClearFilter = new Command(
                () =>
                {
                    _parent.Filter.Reset();
                },
                () => _parent.Filter.IsActive);

            // Enabled only when the selection has a department or system name, matching
            // LinkedDevicesViewModel, which hides any section whose name is empty, so at least one
            // section has something to load.
            ShowLinkedDevices = new Command(
                async () =>
                {
                    try
                    {
                        var window = WPFWindowManager.Instance.GetCurrentWindowFromView();
                        if (window != null)
                        {

                            var vm = new LinkedDevicesViewModel(SelectedDevice);
                            var cw = new TemplatedChildWindow(vm, MaterialDesignThemes.Wpf.PackIconKind.FileDocumentBox);
                            // The child window is placed in the first Grid found in the current
                            // window. Awaiting it keeps the view model alive until the window
                            // closes, and only then is it disposed. With no current window the
                            // command does nothing.
                            await MahApps.Metro.SimpleChildWindow.ChildWindowManager.ShowChildWindowAsync(window, cw, window.FindChildren<Grid>().FirstOrDefault());
                            vm.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error showing linked devices", ex);
                    }
                },
                () => SelectedDevice != null && (!string.IsNullOrEmpty(SelectedDevice.DepartmentName) || !string.IsNullOrEmpty(SelectedDevice.SystemName)));

            ShowDeviceHistory = new Command(
                async () =>
                {
                    try
                    {
                        var window = WPFWindowManager.Instance.GetCurrentWindowFromView();
                        if (window != null)
                        {

                            var vm = new DeviceHistoryViewModel(SelectedDevice);
                            var cw = new TemplatedChildWindow(vm, MaterialDesignThemes.Wpf.PackIconKind.Driver);
                            await MahApps.Metro.SimpleChildWindow.ChildWindowManager.ShowChildWindowAsync(window, cw, window.FindChildren<Grid>().FirstOrDefault());
                            vm.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error showing device history", ex);
                    }
                },
                () => SelectedDevice != null);

            PrintCertificateWorksheet = new Command(
                () =>
                {
                    // CanExecute already requires a selection; this guard covers a direct Execute
                    // call with nothing selected by showing a message instead.
                    if (SelectedDevice == null)
                    {
                        MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DEVICE_EMPTYROW"));
                        return;
                    }
                    try
                    {
                        var printerTool = ServiceToolPaths.Instance.GetSTPByName(ServiceTools.VALTEMEXServiceTool);
                        // An empty LaunchPath for the service tool counts as not set up and leads
                        // to the no-worksheet message.
                        if (printerTool.LaunchPath.Length > 0)
                        {
                            var standards = new List<string>();
                            standards.Add("HB44");
                            standards.Add("17025");
                        }
                        else
                        {
                            MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_NOCERTWORKSHEET"), "",
                                MessageBoxButton.OK);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error with Blank Certificate", ex);
                    }
                },
                () => SelectedDevice != null && ServiceToolPaths.Instance.IsServiceToolSetup(ServiceTools.VALTEMEXServiceTool));

            LaunchServiceDocWizard = new Command(
                () =>
                {
                    // The customer location number decides whether the wizard opens: an empty one
                    // shows a no-customer message and no wizard.
                    var customerId = SelectedDevice.DisplayedCustomerLocationNumber;
                    var deviceSerialNumber = SelectedDevice.SerialNumber;

                    if (!string.IsNullOrEmpty(customerId))
                    {
                        try
                        {
                            // UseProposedValues is set when the device has a ProposedCustomer, and
                            // the current user's IsSapEnabled flag is passed through. A failure
                            // while building or showing the wizard shows a generic error and is
                            // logged.
                            var vm = new ServiceDocumentWizardViewModel(Utilities.GetUserInformation().IsSapEnabled, new DeviceInputModeData() { CustomerID = customerId, DeviceSerialNumber = deviceSerialNumber, UseProposedValues = SelectedDevice.ProposedCustomer != null });
                            WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ServiceDocumentWizard, vm);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                            Logger.Error("Service Document wizard error", ex);
                        }
                    }
                    else
                    {
                        MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOC_NO_CUSTOMER"));
                    }
                },
                () => SelectedDevice != null);

            Refresh = new Command(
                () =>
                {
                    // Refresh has no enable test of its own and only hands off to ClearFilter,
                    // which resets the parent filter.
                    ClearFilter.Execute(null);
                });
        }

        public ICommand AddDevice { get; }
        public ICommand EditDevice { get; }
        public ICommand ShowDeviceHistory { get; }
        public ICommand ShowLinkedDevices { get; }
        public ICommand PrintCertificateWorksheet { get; }
        public ICommand LaunchServiceDocWizard { get; }
        public ICommand ClearFilter { get; }
        public ICommand Refresh { get; }
    }
}
