/*
 * A plain property bag of tolerance and readability settings linked to a model weighing
 * configuration. Readability values are decimals, the two tolerances are whole numbers (long) and
 * the unit comes from UnitOfMeasure. The MoisturecSmartCal values are nullable doubles, so null
 * can mark a value as not set, apart from zero. They come in groups for 70, 100, 130 and 160, each
 * with a value and a plus and minus tolerance.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind ITemperatureTolerance; Validate accepts every instance.
    /// </summary>
    internal class TemperatureTolerance : EntityBase<ITemperatureTolerance>, ITemperatureTolerance
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing here compares ReadabilityRangeFrom with ReadabilityRangeTo or checks that
            // the plus and minus tolerances fit their value; an inverted range or a null
            // Configuration is accepted.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region ITemperatureTolerance Members

        public IModelWeighingConfiguration Configuration { get; set; }
        public decimal MoistureReadability { get; set; }
        public decimal ReadabilityTemperature { get; set; }
        /// <summary>
        /// From and To are separate settable values; no order between them is enforced in this
        /// class.
        /// </summary>
        public decimal ReadabilityRangeFrom { get; set; }
        public decimal ReadabilityRangeTo { get; set; }
        public long ToleranceAbove { get; set; }
        public long ToleranceBelow { get; set; }
        public ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Null and 0 differ for these values: 0 is a set value, null means none was given.
        /// </summary>
        public double? MoisturecSmartCalReadabilityValue { get; set; }
        public double? MoisturecSmartCalTestTempValue { get; set; }
        public double? MoisturecSmartCalTestTimeValue { get; set; }
        public double? MoisturecSmartCalTest70Value { get; set; }
        public double? MoisturecSmartCalTest70TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest70TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest100Value { get; set; }
        public double? MoisturecSmartCalTest100TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest100TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest130Value { get; set; }
        public double? MoisturecSmartCalTest130TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest130TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest160Value { get; set; }
        public double? MoisturecSmartCalTest160TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest160TolValueMinus { get; set; }

        #endregion ITemperatureTolerance Members
    }
}
