/*
 * Lets a user browse one device's service events, filter them by name prefix and calendar day, and
 * pick one. The constructor fetches every event for the device's customer id and serial number
 * once, into AllDeviceServiceEvents. Each filter setter then rebuilds the bound
 * DeviceServiceEvents collection from that master list. Picking an event moves it into
 * CurrentlyAddedServiceEvents, which holds at most one event because selecting is disabled while
 * that list is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DocGenerator.Core.Model;
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core;

namespace DocGenerator.Core.ViewModels
{
    public sealed class DeviceServiceEventsViewModel : ValidatedBaseViewModel
    {
        /// <summary>
        /// Filtered view bound to the list; FilterServiceEvents clears and refills it in place
        /// rather than replacing it.
        /// </summary>
        public ObservableCollection<ServiceEvent> DeviceServiceEvents { get; private set; }

        public List<ServiceEvent> AllDeviceServiceEvents { get; set; }

        /// <summary>
        /// Events the user has picked; its count gates both the select and the remove commands.
        /// </summary>
        public ObservableCollection<ServiceEvent> CurrentlyAddedServiceEvents { get; private set; }

        private string _filterServiceEventName;
        public string FilterServiceEventName
        {
            get
            {
                return _filterServiceEventName;
            }
            set
            {
                // An unchanged value returns early, so rebinding the same text raises no change
                // notice and triggers no refilter.
                if (_filterServiceEventName == value)
                {
                    return;
                }

                _filterServiceEventName = value;

                RaisePropertyChanged(()=> FilterServiceEventName);

                FilterServiceEvents();
            }
        }

        private DateTime? _filterServiceEventTimeStamp;
        public DateTime? FilterServiceEvenTimeStamp
        {
            get
            {
                return _filterServiceEventTimeStamp;
            }
            set
            {
                if (_filterServiceEventTimeStamp == value)
                {
                    return;
                }

                _filterServiceEventTimeStamp = value;

                RaisePropertyChanged(() => FilterServiceEvenTimeStamp);

                FilterServiceEvents();
            }
        }

        /// <summary>
        /// Builds the active conditions, then refills DeviceServiceEvents with each master-list
        /// event that passes all of them. With no conditions, All returns true, so clearing both
        /// filters restores the full list.
        /// </summary>
        private void FilterServiceEvents()
        {
            var conditions = GetFilterConditions();
            DeviceServiceEvents.Clear();

            foreach (var e in AllDeviceServiceEvents.Where(x => conditions.All(c => c(x))))
            {
                DeviceServiceEvents.Add(e);
            }

            

            RaisePropertyChanged(() => DeviceServiceEvents);
        }

        private List<Func<ServiceEvent, bool>> GetFilterConditions()
        {
            var result = new List<Func<ServiceEvent, bool>>();

            if (!string.IsNullOrEmpty(_filterServiceEventName))
            {
                // Case-insensitive prefix match: a filter of "cal" keeps an event named
                // "Calibration" but not "Recalibration". The lambda reads the field when it runs,
                // not when it is built.
                result.Add(x => x.EventName.ToLowerInvariant().StartsWith(_filterServiceEventName.ToLowerInvariant()));
            }

            if (_filterServiceEventTimeStamp.HasValue)
            {
                // Compares only day, month and year, so an event logged late in the day still
                // matches a filter value set to midnight of that day.
                result.Add(x => x.TimeStamp.Day == _filterServiceEventTimeStamp.Value.Day &&
                    x.TimeStamp.Month == _filterServiceEventTimeStamp.Value.Month &&
                    x.TimeStamp.Year == _filterServiceEventTimeStamp.Value.Year);
            }

            return result;
        }

        private ServiceEvent _selectedServiceEvent;

        public ServiceEvent SelectedServiceEvent
        {
            get
            {
                return _selectedServiceEvent;
            }
            set
            {
                _selectedServiceEvent = value;
                RaisePropertyChanged(()=> SelectedServiceEvent);
            }
        }

        private DocGeneratorDevice _selectedDevice;
        public DocGeneratorDevice SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                RaisePropertyChanged(() => SelectedDevice);
            }
        }

        public ICommand SelectServiceEventCommand
        {
            get
            {
                return new DelegateCommand(x => AddServiceEvent(),
                    x => CanSelectServiceEvent);
            }
        }

        public bool CanSelectServiceEvent
        {
            get
            {
                // Requiring an empty added list means only one event can be picked until it is
                // removed.
                return SelectedServiceEvent != null && CurrentlyAddedServiceEvents.Count == 0;
            }
        }

        public ICommand RemoveSelectServiceEventCommand
        {
            get
            {
                return new DelegateCommand(x => RemoveServiceEvent(),
                    x => CanRemoveSelectServiceEvent);
            }
        }

        private void RemoveServiceEvent()
        {
            // Removes every picked event at once, refilters the visible list, then raises change
            // notices for the picked list and the selection.
            CurrentlyAddedServiceEvents.Clear();
            FilterServiceEvents();

            RaisePropertyChanged(() => CurrentlyAddedServiceEvents);
            RaisePropertyChanged(() => SelectedServiceEvent);
        }

        public bool CanRemoveSelectServiceEvent
        {
            get
            {
                return CurrentlyAddedServiceEvents.Count > 0;
            }
        }

        private void AddServiceEvent()
        {
            // The event is added before the selection is cleared; reversing the order would add
            // null.
            CurrentlyAddedServiceEvents.Add(SelectedServiceEvent);

            SelectedServiceEvent = null;

            FilterServiceEvents();

            RaisePropertyChanged(() => CurrentlyAddedServiceEvents);
            RaisePropertyChanged(() => SelectedServiceEvent);
        }

        /// <summary>
        /// Fetches the device's events through the service client and copies them into the master
        /// and visible lists. It also resets the device's AttachedServiceEvents to an empty
        /// dictionary, discarding any earlier entries.
        /// </summary>
        public DeviceServiceEventsViewModel(DocGeneratorDevice device, int serviceEventIndex)
        {
            SelectedDevice = device;

            var serviceEvents = ServiceClient.GetArmServiceClient().Service.GetAllServiceEvents(device.CustomerId, device.SerialNumber);

            AllDeviceServiceEvents = serviceEvents.ToList();
            DeviceServiceEvents = new ObservableCollection<ServiceEvent>(AllDeviceServiceEvents);
            CurrentlyAddedServiceEvents = new ObservableCollection<ServiceEvent>();

            SelectedDevice.AttachedServiceEvents = new Dictionary<int, ServiceEvent>();

            RaisePropertyChanged(() => DeviceServiceEvents);
        }
    }
}
