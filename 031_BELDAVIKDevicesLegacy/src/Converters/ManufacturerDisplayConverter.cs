/*
 * Binding converter that shows a LightManufacturer by its Name and returns an empty string for
 * null or any other type. It works one way only, since ConvertBack throws.
 */
using BELDAVIK.Devices.Legacy.Dto;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BELDAVIK.Devices.Legacy.Converters
{
    class ManufacturerDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var manufacturer = value as LightManufacturer;

            if (manufacturer == null)
            {
                return "";
            }

            return manufacturer.Name;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
