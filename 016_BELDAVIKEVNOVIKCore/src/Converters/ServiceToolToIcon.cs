/*
 * Looks up an application-level resource, such as an icon, for a bound name by searching the
 * string keys of Application.Current.Resources. It returns null when the value is null or no key
 * matches. One lazily created instance is shared by all XAML uses.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace BELDAVIK.EVNOVIK.Core.Converters
{
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    [ValueConversion(typeof(object), typeof(object))]
    public class ServiceToolToIcon : MarkupExtension, IValueConverter
    {
        private static ServiceToolToIcon _converter = null;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var serviceToolName = value.ToString().ToLowerInvariant();

                // Matches any resource key containing the lower-cased name plus "button", for
                // example "Print" matches "printButton"; non-string keys are skipped.
                var resources = System.Windows.Application.Current.Resources.Keys.OfType<string>().Where(x => x.ToLowerInvariant().Contains((serviceToolName.ToLowerInvariant() + "Button").ToLowerInvariant()));

                if (resources.Any())
                    return System.Windows.Application.Current.Resources[resources.FirstOrDefault()];
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _converter ?? (_converter = new ServiceToolToIcon());
        }

    }
}
