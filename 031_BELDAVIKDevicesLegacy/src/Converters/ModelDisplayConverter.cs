/*
 * Binding converter that shows a LightModel by its Name, giving an empty string for null or
 * non-model values. ConvertBack throws, so only one-way bindings work.
 */
using BELDAVIK.Devices.Legacy.Dto;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BELDAVIK.Devices.Legacy.Converters
{
    class ModelDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var model = value as LightModel;

            if (model == null)
            {
                return "";
            }

            return model.Name;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
