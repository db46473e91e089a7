using System;
using System.Globalization;
using System.Windows.Data;

namespace DSMServiceDocuments.Converters
{
    /// <summary>
    /// DateConverterToShortString formats a date as MM/dd/yyyy to display in textboxes
    /// </summary>
    public class DateConverterToShortString : IValueConverter
    {

        /// <summary>
        /// Date Converter
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing uses the current thread culture, not the converter's culture argument.
            DateTime validDate = default(DateTime);
            // Null or unparseable values give null, so the bound textbox shows empty.
            bool valid = value != null && DateTime.TryParse(value.ToString(), out validDate);
            if (valid)
                return string.Format("{0:MM/dd/yyyy}", validDate);

            return null;
        }

        /// <summary>
        /// Date Converter Back
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input returns null; text that does not parse makes DateTime.Parse
            // throw.
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                //parse the date and correct it to proper US date time format 
                var date = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture).ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                // Written month first with "/" whatever the culture's short date pattern.
                var splitDate = date.Split(new[] {"/"}, StringSplitOptions.None);
                // Pads month and day to two digits, so "3/5/2024" becomes "03/05/2024".
                if (splitDate[0].Length == 1)
                    splitDate[0] = splitDate[0].Insert(0, "0");

                if (splitDate[1].Length == 1)
                    splitDate[1] = splitDate[1].Insert(0, "0");

                date = splitDate[0] + "/" + splitDate[1] + "/" + splitDate[2];

                return date;
            }

            return null;
        }
    }
}
