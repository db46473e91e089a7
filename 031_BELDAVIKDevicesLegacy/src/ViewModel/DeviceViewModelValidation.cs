using FluentValidation;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    /// <summary>
    /// A class for the device view model validation and rules
    /// </summary>
    public class DeviceViewModelValidation : DeviceValidation<DeviceViewModel>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeviceViewModelValidation()
        {
        }
    }
}
