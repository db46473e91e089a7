using BELDAVIK.EVNOVIK.Core.MVVM;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Reduced view of a serviced device that holds only its details and status.
    /// </summary>
    public class LightServicedDevice : ChangingObject
    {
        private DeviceDetails details;

        private DeviceLevelStatus status;

        /// <summary>
        /// Copies through the setters, so a new instance starts with IsChanged true unless both
        /// source values equal the field defaults.
        /// </summary>
        public LightServicedDevice(ServicedDevice servicedDevice)
        {
            Details = servicedDevice.Details;
            Status = servicedDevice.Status;
        }

        public DeviceDetails Details
        {
            get
            {
                return details;
            }
            set
            {
                // Reference check: a different DeviceDetails instance with the same contents still
                // counts as a change.
                if (ReferenceEquals(details, value))
                {
                    return;
                }

                details = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Details));
            }
        }

        public DeviceLevelStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                if (Equals(status, value))
                {
                    return;
                }

                status = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Status));
            }
        }
    }
}
