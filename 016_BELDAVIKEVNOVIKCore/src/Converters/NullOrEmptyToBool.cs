/*
 * Binding converter, usable directly as a XAML markup extension, that yields true when the bound
 * value has non-empty text and false for null or empty strings, with Inverse flipping the answer.
 * It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BELDAVIK.EVNOVIK.Core.Converters
{
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    [ValueConversion(typeof(object), typeof(bool))]
    public class NullOrEmptyToBool : MarkupExtension, IValueConverter
    {
        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            if (value == null)
            {
                result = false;
            }
            else if (value is string && string.IsNullOrEmpty((string)value))
            {
                result = false;
            }
            else
            {
                // Non-string values are judged by their ToString text, so an object whose ToString
                // is empty also gives false.
                result = value.ToString().Length > 0;
            }

            if (this.Inverse)
                result = !result;

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
