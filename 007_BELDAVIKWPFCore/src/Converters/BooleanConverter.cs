/*
 * Maps a bool to one of two values of type T for WPF bindings, and maps such a value back to a
 * bool. Inverse swaps which value stands for true in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace BELDAVIK.WPF.Core.Converters
{
    public class BooleanConverter<T> : IValueConverter
    {
        public BooleanConverter(T trueValue, T falseValue, bool inverse = false)
        {
            Inverse = inverse;
            True = trueValue;
            False = falseValue;
        }

        public bool Inverse { get; set; }

        public T True { get; set; }

        public T False { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a boxed true, including null, is treated as false.
            return (value is bool && (bool)value) ? (Inverse ? False : True) : (Inverse ? True : False);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns true only for a T equal to what Convert gives for true, so with Inverse set,
            // False maps back to true; any other value, including null, gives false.
            return (value is T && EqualityComparer<T>.Default.Equals((T)value, Inverse ? False : True));
        }
    }
}
