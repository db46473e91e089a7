/*
 * Holds one lane of a device configuration: its number and title, two scale values, a parent
 * length unit, and the conveyor view models it owns. The constructor builds the conveyors from a
 * count and then calls StartValidationAsync. Each setter ignores unchanged values and raises
 * notices for its own property and for any property computed from it. Lane validity combines the
 * base check with the validity of every conveyor.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Edit;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class LaneViewModel : ValidatedViewModel
    {
        private int _number;
        /// <summary>
        /// Assigning a new collection also notifies ConveyorsNumber and IsValid, because both are
        /// read from it; assigning the same reference raises nothing.
        /// </summary>
        public ObservableCollection<ConveyorViewModel> Conveyors
        {
            get => _conveyors;
            set
            {
                if (_conveyors == value)
                {
                    return;
                }
                _conveyors = value;
                OnPropertyChanged("ConveyorsNumber");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Conveyors");
            }
        }
        private ObservableCollection<ConveyorViewModel> _conveyors = new ObservableCollection<ConveyorViewModel>();
        private decimal _scaleLength, _scaleWidth;
        private string _parentLengthUoM = "";

        /// <summary>
        /// Conveyors are numbered from 1, so a numberOfConveyors of 3 gives conveyors 1, 2 and 3,
        /// all sharing deviceVm; a count of zero or less leaves the list empty.
        /// StartValidationAsync is called only after the list is filled.
        /// </summary>
        public LaneViewModel(DeviceViewModel deviceVm, int laneNumber, int numberOfConveyors)
        {
            Number = laneNumber;
            for (int i = 0; i < numberOfConveyors; i++)
            {
                Conveyors.Add(new ConveyorViewModel(deviceVm, i+1));
            }
            OnPropertyChanged("Conveyors");
            StartValidationAsync();
        }

        public int Number
        {
            get => _number;
            // LaneTitle is computed from Number, so it is notified as well; Number 4 gives "Lane
            // 4".
            set
            {
                if (Equals(_number, value))
                {
                    return;
                }
                _number = value;
                OnPropertyChanged("LaneTitle");
                OnPropertyChanged("Number");
            }
        }

        public decimal ScaleLength
        {
            get => _scaleLength;
            set
            {
                if (Equals(_scaleLength, value))
                {
                    return;
                }
                _scaleLength = value;
                OnPropertyChanged("ScaleLength");
            }
        }

        public decimal ScaleWidth
        {
            get => _scaleWidth;
            set
            {
                if (Equals(_scaleWidth, value))
                {
                    return;
                }
                _scaleWidth = value;
                OnPropertyChanged("ScaleWidth");
            }
        }

        public string LaneTitle => $"Lane {Number}";

        public int ConveyorsNumber => Conveyors.Count;

        /// <summary>
        /// A failed base check decides the result; otherwise every conveyor must be valid, and an
        /// empty or null list counts as valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                {
                    return false;
                }

                return Conveyors?.All(x => x.IsValid) ?? true;
            }
        }

        /// <summary>
        /// Raises notices for Number and both scale values without changing them, so that listeners
        /// read the current values again.
        /// </summary>
        public void UpdatePropertyChanges()
        {
            OnPropertyChanged("Number");
            OnPropertyChanged("ScaleLength");
            OnPropertyChanged("ScaleWidth");
        }

        public string ParentLengthUoM
        {
            get => _parentLengthUoM;
            set
            {
                if (_parentLengthUoM != value)
                {
                    _parentLengthUoM = value;
                    OnPropertyChanged(nameof(ParentLengthUoM));
                }
            }
        }
    }
}
