/*
 * Drives picking a device from a device list and attaching it to this button's DeviceAttached.
 * MainCommand sets the list's excluded devices to the document's current peripheral devices.
 * ButtonOKCommand fetches the selected device by id from the Arm service and maps it with
 * AutoMapper. It copies that device into DeviceAttached and refreshes the document fields bound to
 * it. CancelCommand clears the list's peripheral devices. The DocVM setter also passes the
 * document's DevicesVM to this button, and the getter falls back to it when none was set.
 */
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using VALTEMEX.WPF.Core;
using System.Linq;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorSelectDeviceButtonViewModel : DocGenatorButtonViewModel
    {
        private DeviceListViewModel _devicesVM;
        public DeviceListViewModel DevicesVM
        {
            get
            {
                // When no list has been assigned, reads go to the document's own DevicesVM.
                return _devicesVM == null ? DocVM.DevicesVM : _devicesVM;
            }
            set
            {
                _devicesVM = value;
            }
        }

        public DocGeneratorDevice DeviceAttached { get; set; }

        public override string ValueString
        {
            get
            {
                return string.Empty;
            }
        }

        public override ICommand MainCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    SelectDeviceFromDSM();
                });
            }
        }

        public ICommand ButtonOKCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    AttachSelectedDSMDevice();
                });
            }
        }

        public bool CanSelectDevice
        {
            get
            {
                // True only when a device slot exists but has no serial number yet, meaning
                // nothing real is attached to it.
                return DeviceAttached != null && string.IsNullOrEmpty(DeviceAttached.SerialNumber);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    ClearPeripheralDevicesList();
                });
            }
        }

        private void SelectDeviceFromDSM()
        {
            // ToList stores a snapshot of the document's peripheral devices, so later changes to
            // that collection are not seen by the list.
            DevicesVM.ExcludedDevices = DocVM.PeripherialDevices.ToList();
        }

        public bool IsBindedWithMainDevice
        {
            get
            {
                // Matches devices by serial number only. Two null serial numbers also compare
                // equal here.
                return DeviceAttached != null && DocVM.Device != null && DeviceAttached.SerialNumber == DocVM.Device.SerialNumber;
            }
        }

        private void AttachSelectedDSMDevice()
        {
            // Needs DevicesVM.SelectedDevice to be set, since its Id is read to query the service.
            DocGeneratorDevice realDevice = (AutoMapper.Mapper.Map<DocGenerator.Core.Service.ArmService.Device, DocGeneratorDevice>(ServiceClient.GetArmServiceClient().Service.GetDeviceById(DevicesVM.SelectedDevice.Id)));
            if (realDevice != null)
            {
                // A non-empty serial means a device was already attached. Its document fields are
                // cleared before the new attributes overwrite DeviceAttached.
                if (!string.IsNullOrEmpty(DeviceAttached.SerialNumber))
                {
                    DocVM.ClearPeripheralDeviceFields(DeviceAttached, false);
                }
                // The order matters: attributes are copied first, then the specification data is
                // loaded for the template, then bound fields and spec-data fields are refreshed
                // from the updated device.
                DeviceAttached.CopyAttributesFromOtheDevice(realDevice);
                DeviceAttached.LoadSpecificationData(DocVM.TemplateName);
                DocVM.UpdateFieldsBindedToDevice(DeviceAttached, string.Empty, string.Empty, -1);
                DocVM.UpdateDeviceSpecDataFields(DeviceAttached);
            }
        }

        public override DocGeneratorDocumentViewModel DocVM
        {
            get
            {
                return base.DocVM;
            }

            set
            {
                // Besides setting the base document, a non-null value replaces DevicesVM with that
                // document's list. A null value leaves the current list as it is.
                base.DocVM = value;
                if (value != null)
                {
                    DevicesVM = value.DevicesVM;
                }
            }
        }

        private void ClearPeripheralDevicesList()
        {
            DevicesVM.PeripherialDevices.Clear();
        }
    }
}
