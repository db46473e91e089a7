/*
 * Formats dates for WPF bindings: Convert turns any value whose text parses as a date into a
 * month/day/year string, and ConvertBack normalizes entered text to zero-padded month/day/year
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DSMServiceDocuments.Converters
{
    public class DateConverterToShortString : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime dt;
            // Parsing uses the current culture, and null or unparsable input gives null rather
            // than an exception.
            if (value != null && DateTime.TryParse(value.ToString(), out dt))
            {
                return string.Format("{0:MM/dd/yyyy}", dt);
            }
            return null;
        }

        /// <summary>
        /// Gives the date as MM/dd/yyyy whatever the current culture, padding month and day to two
        /// digits.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                // Parse throws on text that is not a date; the invariant culture keeps "/" as the
                // separator, so the split below yields exactly month, day and year.
                string dateValue = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture).ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                string[] split = dateValue.Split(new string[] { "/" }, StringSplitOptions.None);
                if (split[0].Length == 1)
                    split[0] = split[0].Insert(0, "0");

                if (split[1].Length == 1)
                    split[1] = split[1].Insert(0, "0");
                
                dateValue = split[0] + "/" + split[1] + "/" + split[2];
                return dateValue;
            }
            return null;
        }

        #endregion
    }
}
