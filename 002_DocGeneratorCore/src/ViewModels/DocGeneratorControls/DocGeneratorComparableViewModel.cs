/*
 * A numeric field compared with up to four limits. A limit that parses as an invariant-culture
 * number is used directly. Any other limit text is taken as a field name, whose last assigned
 * value is the limit. A limit that is empty or still unknown is skipped.
 */
using System.Collections.Generic;
using DocGenerator.Core.Common;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    /// <summary>
    /// A numeric field checked against limits: each limit is a number or the name of another
    /// field, whose value becomes the limit when that field changes. The result is Pass when the
    /// value keeps every limit set.
    /// </summary>
    public class DocGeneratorComparableViewModel : DocGeneratorNumericViewModel
    {
        /// <summary>
        /// Last value given for each field name used as a limit; a limit without an entry here is
        /// skipped.
        /// </summary>
        private readonly Dictionary<string, decimal?> _borderValues = new Dictionary<string, decimal?>();

        public string GreaterThen { get; set; }

        public string GreaterOrEqualThen { get; set; }

        public string LessThen { get; set; }

        public string LessOrEqualThen { get; set; }

        public bool AutoCompare { get; set; }

        public IndicationResult ComparismentResult { get; private set; }

        public bool IsRelatedTo(string fieldName)
        {
            // A null fieldName matches any limit that is left null.
            return fieldName == GreaterThen || fieldName == GreaterOrEqualThen || fieldName == LessThen || fieldName == LessOrEqualThen;
        }

        public void AssignBorderValue(string fieldName, decimal? value)
        {
            // The value is stored even when AutoCompare is off, so a later MakeAssesment uses it.
            _borderValues[fieldName] = value;
            if (AutoCompare)
                MakeAssesment();
        }

        public void MakeAssesment()
        {
            // A field with no value fails outright.
            bool pass = Value.HasValue;
            if (pass)
            {
                var v = Value.Value;
                decimal? b;
                // Every set limit must hold. E.g. Value 5, GreaterThen "3" and LessThen "Max" with
                // Max assigned 4: 5 > 3 passes, 5 < 4 does not, so the result is Fail.
                if ((b = Border(GreaterThen)).HasValue) pass &= v > b.Value;
                if ((b = Border(GreaterOrEqualThen)).HasValue) pass &= v >= b.Value;
                if ((b = Border(LessThen)).HasValue) pass &= v < b.Value;
                if ((b = Border(LessOrEqualThen)).HasValue) pass &= v <= b.Value;
            }
            ComparismentResult = pass ? IndicationResult.Pass : IndicationResult.Fail;
            RaisePropertyChanged(() => ComparismentResult);
        }

        private decimal? Border(string limit)
        {
            if (string.IsNullOrEmpty(limit))
                return null;
            decimal number;
            // Text such as "2.5" is a number; anything else is looked up as a field name.
            if (decimal.TryParse(limit, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number))
                return number;
            decimal? value;
            return _borderValues.TryGetValue(limit, out value) ? value : null;
        }
    }
}
