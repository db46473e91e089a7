/*
 * Backs the assignment details view, which toggles between the initial assignment data and the
 * assignment's confirmation. ShowInitialAssignment picks which WorkConfirmation becomes
 * SelectedData, and the notes, device details and spare parts are all derived from it. Changing
 * the data source resets the selected service and device to the first ones of the new source.
 * Stored internal notes hold both office and technician notes, joined by a translated separator.
 */
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Model;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.EVNOVIK.Features.AssignmentDetails
{
    public class AssignmentDetailsViewModel : ViewModel
    {
        /// <summary>
        /// The text before this marker is exposed as InternalNotes, and the text after it as
        /// TechnicianNotes.
        /// </summary>
        private readonly string _technicianNotesSeparator = string.Concat(" | ", TranslationDictionary.GetText("ASSIGNMENT_TECHNICIAN_NOTES"));
        public readonly bool IsSapEnabled;
        private readonly WorkConfirmation _initialAssignment;
        private readonly WorkConfirmation _confirmation;

        public AssignmentDetailsViewModel(WorkAssignment workAssignment, WorkConfirmation assignmentData, bool isSapEnabled = false)
        {
            IsSapEnabled = isSapEnabled;
            Title = "Details";
            WorkAssignment = workAssignment;
            _initialAssignment = assignmentData;
            _confirmation = workAssignment.Confirmation;
            IsBlank = workAssignment.IsBlank;
            IsInNewStatus = workAssignment.Status.Code == "N";
            // Goes through the setter, so when the status is N the switch runs here. The next
            // lines then choose the first service from AvailableServices rather than
            // CurrentServices.
            ShowInitialAssignment = IsInNewStatus;

            SelectedData = ShowInitialAssignment ? _initialAssignment : _confirmation;
            SelectedService = SelectedData.AvailableServices.FirstOrDefault();
            SelectedServicedDevice = SelectedData.Devices.FirstOrDefault();
        }

        public bool IsBlank { get; }
        public bool IsInNewStatus { get; }

        private bool _showInitialAssignment;
        public bool ShowInitialAssignment
        {
            get { return _showInitialAssignment; }
            set
            {
                // Skips reselection and notifications when the flag is unchanged.
                if (Equals(_showInitialAssignment, value))
                    return;
                _showInitialAssignment = value;
                // Switches the data before announcing the flag, so bindings that react to the flag
                // already see the new source.
                OnShowInitialAssignmentChanged();
                RaisePropertyChanged("ShowInitialAssignment");
            }
        }

        protected void OnShowInitialAssignmentChanged()
        {
            // Each toggle replaces the previous service and device choice with the first entry of
            // the new source, or null when there is none.
            SelectedData = ShowInitialAssignment ? _initialAssignment : _confirmation;
            SelectedService = SelectedData.CurrentServices?.FirstOrDefault();
            SelectedServicedDevice = SelectedData.Devices?.FirstOrDefault();
        }

        public WorkAssignment WorkAssignment { get; }

        private WorkConfirmation _selectedData;
        public WorkConfirmation SelectedData
        {
            get{ return _selectedData; }
            private set
            {
                if (_selectedData == value)
                    return;
                _selectedData = value;
                // These properties are computed from SelectedData and hold no state, so they must
                // be re-announced here.
                RaisePropertyChanged("InternalNotes");
                RaisePropertyChanged("TechnicianNotes");
                RaisePropertyChanged("SelectedServiceDeviceDetails");
                RaisePropertyChanged("SpareParts");
                RaisePropertyChanged("SelectedData");
            }
        }

        public string InternalNotes
        {
            get
            {
                // For example, "Check pump | <label>Replaced seal" gives "Check pump" here and
                // "Replaced seal" in TechnicianNotes.
                if (SelectedData != null && SelectedData.InternalNotes.Contains(_technicianNotesSeparator))
                    return SelectedData.InternalNotes.Split(new[] {_technicianNotesSeparator}, System.StringSplitOptions.None)[0];
                return SelectedData?.InternalNotes;
            }
        }

        public string TechnicianNotes
        {
            get
            {
                // Only the segment after the first separator is returned, so text after a second
                // separator is dropped.
                if (SelectedData != null && SelectedData.InternalNotes.Contains(_technicianNotesSeparator))
                    return SelectedData.InternalNotes.Split(new[] { _technicianNotesSeparator }, System.StringSplitOptions.None)[1];
                return string.Empty;
            }
        }

        private Service _selectedService;
        public Service SelectedService
        {
            get { return _selectedService; }
            set
            {
                if (_selectedService == value)
                    return;
                _selectedService = value;
                // The device list is filtered by the service code, so it changes with the
                // selection.
                RaisePropertyChanged("SelectedServiceDeviceDetails");
                RaisePropertyChanged("SelectedService");
            }
        }

        public IEnumerable<DeviceDetails> SelectedServiceDeviceDetails
        {
            get
            {
                // Keeps devices that offer the selected service code. With no service selected,
                // only services whose code is null match. An empty list replaces a missing source.
                return SelectedData?.Devices?
                    .Where(d => d.Services != null && d.Services.Any(s => s.Code == SelectedService?.Code))
                    .Select(d => d.Details) ?? new List<DeviceDetails>();
            }
        }

        private ServicedDevice _selectedServicedDevice;
        public ServicedDevice SelectedServicedDevice
        {
            get { return _selectedServicedDevice; }
            set
            {
                if (_selectedServicedDevice == value)
                    return;
                _selectedServicedDevice = value;
                RaisePropertyChanged("SelectedServicedDevice");
            }
        }

        public IEnumerable<SparePart> SpareParts
        {
            get
            {
                // Flattens the spare parts of every device in the selected data.
                return SelectedData?.Devices?.SelectMany(d => d.SpareParts) ?? new List<SparePart>();
            }
        }

        protected override void OnViewUnloaded()
        {
            base.OnViewUnloaded();
            // Runs after the base unload handling has finished.
            Cleanup();
        }
    }
}
