/*
 * Checks that the date converter's ConvertBack gives month, day and year with slashes and
 * two-digit padding, even under the German culture, which separates with dots. The WPF types are
 * installed first, and the thread culture is restored afterwards.
 */
using System.Globalization;
using System.Threading;
using DSMServiceDocuments.Converters;
using Tests.Shared;
using Xunit;

namespace ServiceDocuments.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ADateTypedBackIsGivenAsMonthDayYearAlsoUnderACultureThatSeparatesWithDots()
        {
            WpfTypesForMono.Install();
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Input 3/5/2024 gives 03/05/2024: month 3, day 5.
                Assert.Equal("03/05/2024", ConvertBack("3/5/2024"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The converter implements WPF's IValueConverter, which the stand-in only answers at run time.
        private static object ConvertBack(string text)
        {
            object converter = new DateConverterToShortString();
            // The interface is looked up by name at run time and called with InvariantCulture as
            // its culture argument.
            return converter.GetType().GetInterface("IValueConverter").GetMethod("ConvertBack")
                .Invoke(converter, new object[] { text, typeof(string), null, CultureInfo.InvariantCulture });
        }
    }
}
