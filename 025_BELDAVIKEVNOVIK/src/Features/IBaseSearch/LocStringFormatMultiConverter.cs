/*
 * Formats several bound values through a translated format string for multi-bindings. When
 * ConverterParameter is a non-empty key, its translation is used with the values as format
 * arguments, so text "{0} of {1}" with values 3 and 10 gives "3 of 10". Without a key, the first
 * value is returned, or null when there is none.
 */
using System;
using System.Linq;
using System.Windows.Data;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch
{
    public class LocStringFormatMultiConverter : IMultiValueConverter
    {
        private readonly TranslationDictionary _translationDictionary = new TranslationDictionary();

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = System.Convert.ToString(parameter);
            if (!string.IsNullOrEmpty(paramString))
            {
                return string.Format(_translationDictionary[paramString], values);
            }
            return values?.FirstOrDefault();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
