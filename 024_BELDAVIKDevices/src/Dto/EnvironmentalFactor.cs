/*
 * Selectable factor with a code and name, starting as code "00", name "Unknown", unchecked.
 */
using System;

namespace BELDAVIK.Devices.Dto
{
    public class EnvironmentalFactor
    {
        private bool _isChecked;

        public EnvironmentalFactor()
        {
            Code = "00";
            IsChecked = false;
            Name = "Unknown";
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // Fires on every set, even when the value is unchanged, passing the new value.
                IsCheckedChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> IsCheckedChanged;

        public string Code { get; set; }

        public string Name { get; set; }
    }
}
