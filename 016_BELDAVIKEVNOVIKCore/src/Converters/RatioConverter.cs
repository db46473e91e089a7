/*
 * Multiplies a bound number by the factor passed as the converter parameter and returns the
 * product as text. One shared instance serves every XAML use.
 */
namespace BELDAVIK.EVNOVIK.Core.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Markup;

    [ValueConversion(typeof(string), typeof(string))]
    public class RatioConverter : MarkupExtension, IValueConverter
    {
        private static RatioConverter _instance;

        public RatioConverter()
        { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is parsed with the current thread culture, while the parameter is always
            // read as invariant; for example, value 300 with parameter "0.5" gives "150".
            var d = System.Convert.ToDouble(value) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return d.ToString("G0", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _instance ?? (_instance = new RatioConverter());
        }

    }
}
