/*
 * Maps a bound value to a Visibility: a non-null value with non-empty text selects True, and null
 * or empty text selects False. Inverse swaps the choice before the mapping. ProvideValue returns
 * the current object, so each XAML use keeps its own settings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BELDAVIK.EVNOVIK.Core.Converters
{
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class NullOrEmptyToVisibility : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// By default content with text is shown and anything else is collapsed; setting False to
        /// Hidden keeps the layout space.
        /// </summary>
        public NullOrEmptyToVisibility()
        {
            this.Inverse = false;
            this.True = Visibility.Visible;
            this.False = Visibility.Collapsed;
        }

        public bool Inverse { get; set; }

        public Visibility True { get; set; }

        public Visibility False { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = true;
            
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
                result = (value.ToString().Length > 0);
            }

            if (this.Inverse)
                result = !result;

            // Example with Inverse true and the defaults: null gives false, which flips to true,
            // so Visible is returned.
            return result ? this.True : this.False;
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
