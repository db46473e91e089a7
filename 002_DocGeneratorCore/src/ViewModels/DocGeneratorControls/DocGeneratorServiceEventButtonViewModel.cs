/*
 * Lets the user choose a service event for the device attached to this button and store it in slot
 * ServiceEventIndex. MainCommand is enabled only while the device has a serial number. It opens a
 * fresh DeviceServiceEventsViewModel for that device and slot. ButtonOKCommand stores the single
 * newly added event in that slot, then asks the document to refresh the three name, date and file
 * fields numbered with the slot index. The attached device is set from the document's peripherals
 * in ApplyProperties and replaced whenever the document pushes a device through
 * UpdateFieldsBindedToDevice.
 */
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.Factory;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorServiceEventButtonViewModel : DocGenatorButtonViewModel
    {
        public int ServiceEventIndex { get; set; }

        public DocGeneratorDevice DeviceAttached { get; set; }

        public override string ValueString
        {
            get
            {
                return string.Empty;
            }
        }
        public string ButtonTypeString { get; set; }

        public DeviceServiceEventsViewModel DeviceServiceEventsVM { get; set; }

        public bool CanSelectDevice
        {
            get
            {
                // A null DeviceAttached gives false through the null-conditional, as does an empty
                // serial number.
                return !string.IsNullOrEmpty(DeviceAttached?.SerialNumber);
            }
        }

        public override ICommand MainCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    SelectServiceEventForDevice();
                }, x => CanSelectDevice);
            }
        }

        public ICommand ButtonOKCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    AttachServiceEventToDevice();
                });
            }
        }

        public const string UpdateServiceEventName = "serviceeventname";
        public const string UpdateServiceEventDate = "serviceeventdate";
        public const string UpdateServiceEventFile = "serviceeventfile";

        public List<string> UpdateFieldsName
        {
            get
            {
                // Field names are the constants with the index appended. For ServiceEventIndex 2
                // they are "serviceeventname2", "serviceeventdate2" and "serviceeventfile2". A new
                // list is built on each read.
                return new List<string> { UpdateServiceEventName + ServiceEventIndex, UpdateServiceEventDate + ServiceEventIndex, UpdateServiceEventFile + ServiceEventIndex };
            }
        }

        public override void ApplyProperties(BindedDataType bindedType)
        {
            base.ApplyProperties(bindedType);
            // Picks the first peripheral device whose DeviceDocId equals this control's Type.
            DocGeneratorDevice device = DocVM.PeripherialDevices.FirstOrDefault(x => x.DeviceDocId == Type);
            // DeviceAttached is changed only when ButtonTypeString is non-empty and a matching
            // device was found. Otherwise it keeps its previous value.
            if (!string.IsNullOrEmpty(ButtonTypeString) && device != null)
            {
                DeviceAttached = device;
            }
        }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            RaisePropertyChanged(() => Translations);
        }

        private void SelectServiceEventForDevice()
        {
            // Each run replaces any earlier events view model. The raised change lets the view
            // bind to the new one.
            DeviceServiceEventsVM = new DeviceServiceEventsViewModel(DeviceAttached, ServiceEventIndex);
            RaisePropertyChanged(() => DeviceServiceEventsVM);
        }

        private void AttachServiceEventToDevice()
        {
            // Only exactly one newly added event is stored. With zero or several, nothing is
            // attached and no field is refreshed.
            if (DeviceServiceEventsVM.CurrentlyAddedServiceEvents.Count == 1)
            {
                DeviceServiceEventsVM.SelectedDevice.AttachedServiceEvents[ServiceEventIndex] = DeviceServiceEventsVM.CurrentlyAddedServiceEvents.First();
                UpdateFieldsName.ForEach(x =>
                {
                    // Each field name is passed as the update parameter with an empty value and
                    // this slot's index.
                    DocVM.UpdateFieldsBindedToDevice(DeviceServiceEventsVM.SelectedDevice, x, string.Empty, ServiceEventIndex);
                });
            }
        }

        public override void UpdateFieldsBindedToDevice(int eventIdx, string updateParameter, string updateValue, DocGeneratorDevice docDev)
        {
            base.UpdateFieldsBindedToDevice(eventIdx, updateParameter, updateValue, docDev);
            // After the base handling, this button follows the device that the document pushed.
            DeviceAttached = docDev;
        }
    }
}
