using System;
using System.Globalization;
using System.Windows.Data;

namespace BELDAVIK.Devices.Features.Configurations.AutomaticWeighing
{
    public class EmptyDecimalConverter : IValueConverter
    {
        /// <summary>
        /// Shows a missing decimal as empty text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a decimal. Any other boxed type makes this cast throw.
            if (value == null || !((decimal?)value).HasValue)
            {
                return "";
            }

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty text maps back to null. Other text is parsed as a decimal with the thread's
            // current culture, and non-numeric text throws.
            if (string.IsNullOrEmpty((value as string))) return null;

            return decimal.Parse(value.ToString());
        }
    }
}
