/*
 * Supplies the device tab's commands on top of the inherited device list view model: adding,
 * editing, viewing history, generating service documents and creating worksheets for the selected
 * device. Each command property builds a new DelegateCommand on every read, and most can-execute
 * checks only require SelectedLightDevice to be set. Add and edit open a modal window over a
 * device view model. When a device comes back, they narrow the filters to its serial number unless
 * the dialog was cancelled, then reload the list and reselect the device by serial number in the
 * reload callback. FilterResetDisabled is held true only around that reload.
 */
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.WPF.Core;
using DSMServiceDocuments.View;
using DSMServiceDocuments.ViewModel;
using DSMUtilities;
using DSMUtilities.Localization;
using DSMUtilities.ServiceTool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VALTEMEX.WPF.Core;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    /// <summary>
    /// Relies on the base class for IsSapUser, Filter, DeviceList, SelectedLightDevice,
    /// UpdateDeviceList, FilterResetDisabled and Logger.
    /// </summary>
    public class DeviceTabViewModel : DeviceListViewModel
    {
        #region Constructor(s)

        /// <summary>
        /// Passes the SAP flag to the base with null for the other two arguments. It routes the
        /// inherited selection command to the edit command, so picking a device runs
        /// ShowEditDeviceWindow under the DeviceSelected check.
        /// </summary>
        public DeviceTabViewModel(bool isSapUser) : base(isSapUser, null, null)
        {
            DeviceSelectedCommand = EditDeviceCommand;
        }
        #endregion


        #region Commands
        public ICommand AddDeviceCommand
        {
            get { return new DelegateCommand(ShowAddDeviceWindow); }
        }

        public ICommand ClearFiltersCommand
        {
            // Executable only while the filter reports itself filtered, so it disables once the
            // filters are cleared.
            get { return new DelegateCommand(Filter.ClearFilters,
                                             () => Filter.IsFiltered);
            }
        }

        private bool DeviceSelected()
        {
            return SelectedLightDevice != null;
        }

        private bool DeviceSelectedAndServiceTool()
        {
            // Gates the worksheet command: a device must be selected and the VALTEMEX service tool
            // must be set up.
            return SelectedLightDevice != null && ServiceToolPaths.Instance.IsServiceToolSetup(ServiceTools.VALTEMEXServiceTool);
        }

        public ICommand EditDeviceCommand
        {
            get { return new DelegateCommand(ShowEditDeviceWindow,
                                             DeviceSelected);
            }
        }

        private void ShowAddDeviceWindow()
        {
            // SAP users get the SAP view model and SAP edit view; others get the plain ones. The
            // dialog is modal, so the checks below run after it closes.
            DeviceViewModel viewModel = IsSapUser ? new DeviceSAPViewModel() : new DeviceViewModel();
            WPFWindowManager.Instance.ShowDialogWindow(IsSapUser ? DeviceViewList.EditSAPDeviceView : DeviceViewList.EditDeviceView, viewModel);

            // Nothing is reloaded if the dialog left the model invalid or without a device.
            if (viewModel.IsValid && viewModel.Device != null)
            {
                //Don't perform another device list update unless the new device is saved
                FilterResetDisabled = true;
                // On save, the filters are narrowed to the new device's displayed serial number so
                // it appears in the reloaded list; a cancelled dialog keeps the current filters.
                if (!viewModel.IsCancelled)
                {
                    Filter.ClearFilters();
                    Filter.DisplayedSerialNumber = viewModel.Device.DisplayedSerialNumber;
                }

                // The callback runs after the reload and matches on the raw SerialNumber, not the
                // displayed one; if no row matches, the selection becomes null.
                UpdateDeviceList(() => SelectedLightDevice =
                       DeviceList.FirstOrDefault(x => x.SerialNumber.Equals(viewModel.SerialNumber)));

                FilterResetDisabled = false;
            }
        }

        private void ShowEditDeviceWindow()
        {
            LightDevice selectedDevice = SelectedLightDevice;

            if (selectedDevice == null)
            {
                MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DEVICE_EMPTYROW"));
                return;
            }

            // A device with ServerId above zero opens by server id in a DeviceSAPViewModel for
            // either user type. Otherwise it opens by serial and customer location number, as a
            // DeviceSAPViewModel for SAP users and a DeviceViewModel for others. Example: a
            // non-SAP user with ServerId 0 gets DeviceViewModel(serial, location).
            DeviceViewModel viewModel = !IsSapUser ? selectedDevice.ServerId > 0 ? new DeviceSAPViewModel(selectedDevice.ServerId, false) : new DeviceViewModel(selectedDevice.SerialNumber,selectedDevice.CustomerLocationNumber)
                                                   : selectedDevice.ServerId > 0 ? new DeviceSAPViewModel(selectedDevice.ServerId, false) : new DeviceSAPViewModel(selectedDevice.SerialNumber, selectedDevice.CustomerLocationNumber,false);

            WPFWindowManager.Instance.ShowDialogWindow(
                IsSapUser
                    ? DeviceViewList.EditSAPDeviceView
                    : DeviceViewList.EditDeviceView, viewModel);

            // Unlike add, validity is not checked here; any returned device triggers the filter
            // update and reload.
            if (viewModel.Device != null)
            {
                //Don't perform another device list update unless the device is saved
                FilterResetDisabled = true;
                if (!viewModel.IsCancelled)
                {
                    Filter.ClearFilters();
                    Filter.DisplayedSerialNumber = viewModel.Device.DisplayedSerialNumber;
                }

                UpdateDeviceList(() => SelectedLightDevice =
                       DeviceList.FirstOrDefault(x => x.SerialNumber.Equals(viewModel.SerialNumber)));
                FilterResetDisabled = false;
            }

        }

        public ICommand DeviceHistoryCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The null guard repeats the can-execute check for the case where the command
                    // is invoked without it.
                    LightDevice selectedDevice = SelectedLightDevice;

                    if (selectedDevice == null)
                    {
                        MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DEVICE_EMPTYROW"));
                        return;
                    }

                    DeviceHistoryViewModel viewModel = new DeviceHistoryViewModel(selectedDevice);

                    WPFWindowManager.Instance.ShowDialogWindow(
                        DeviceViewList.DeviceHistory, viewModel);

                },
                                        DeviceSelected);
            }
        }

        public ICommand GenerateServiceDocumentCommand
        {
            get
            {
                return new DelegateCommand(GenerateServiceDocument,
                                           DeviceSelected);
            }
        }

        /// <summary>
        /// Reads SelectedLightDevice without a null check, so it depends on the DeviceSelected
        /// guard of its command.
        /// </summary>
        private void GenerateServiceDocument()
        {
            // A whitespace-only proposed number counts as unset. Example: proposed null and
            // location "C1" give customerId "C1" with UseProposedValues false; proposed "P9" gives
            // customerId "P9" with UseProposedValues true.
            bool isProposedCustomerLocationNumberSet = !String.IsNullOrWhiteSpace(SelectedLightDevice.ProposedCustomerLocationNumber);

            string customerId = isProposedCustomerLocationNumberSet
                ? SelectedLightDevice.ProposedCustomerLocationNumber
                : SelectedLightDevice.CustomerLocationNumber;
            string deviceSerialNumber = SelectedLightDevice.SerialNumber;

            // The fallback location number is tested only for null or empty, so a whitespace value
            // still opens the wizard.
            if (!String.IsNullOrEmpty(customerId))
            {
                try
                {
                    ServiceDocumentWizardViewModel viewModel = new ServiceDocumentWizardViewModel(IsSapUser, new DeviceInputModeData { CustomerID = customerId, DeviceSerialNumber = deviceSerialNumber, UseProposedValues = isProposedCustomerLocationNumberSet });

                    WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ServiceDocumentWizard, viewModel);
                }
                catch (Exception ex)
                {
                    // Failures while building or showing the wizard produce a generic message, and
                    // are logged with the stack trace when a logger exists.
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                    if (Logger != null)
                        Logger.Error("Service Document wizard error: " + ex.Message + " - " + ex.StackTrace, ex);
                }
            }
            else
            {
                MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOC_NO_CUSTOMER"));
            }
        }

        public ICommand CreateWorksheetCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    if (SelectedLightDevice == null)
                    {
                        MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DEVICE_EMPTYROW"));
                        return;
                    }

                    try
                    {
                        // Only a non-empty launch path counts as a usable service tool; an empty
                        // one shows the no-worksheet message instead.
                        if (ServiceToolPaths.Instance.GetSTPByName(ServiceTools.VALTEMEXServiceTool).LaunchPath.Length > 0)
                        {
                            List<string> blankCertsToCreate = new List<string>();
                            blankCertsToCreate.Add("HB44");
                            blankCertsToCreate.Add("17025");
                        }
                        else
                        {
                            MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_NOCERTWORKSHEET"), "", MessageBoxButton.OK);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and then rethrown to the command's caller.
                        Logger.Error("Error with Blank Certificate", ex);
                        throw ex;
                    }
                },
                                        DeviceSelectedAndServiceTool);
            }
        }
        #endregion
    }
}
