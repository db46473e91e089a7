/*
 * Declares the temperature tolerance settings of a model weighing configuration: decimal
 * readability values and a readability range, whole-number tolerances above and below, a unit of
 * measure, and a set of optional double values grouped by test point.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TemperatureTolerance entity.
    /// </summary>
    public interface ITemperatureTolerance : IEntity, IEntity<ITemperatureTolerance>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        /// <summary>
        /// The readability values and range bounds are decimal, while the tolerances below are
        /// long, so moving a value between the two kinds needs a conversion.
        /// </summary>
        decimal MoistureReadability { get; set; }
        decimal ReadabilityTemperature { get; set; }
        decimal ReadabilityRangeFrom { get; set; }
        decimal ReadabilityRangeTo { get; set; }
        long ToleranceAbove { get; set; }
        long ToleranceBelow { get; set; }
        ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Every value in this nullable group may be absent, and null stays distinct from zero.
        /// </summary>
        double? MoisturecSmartCalReadabilityValue { get; set; }
        double? MoisturecSmartCalTestTempValue { get; set; }
        double? MoisturecSmartCalTestTimeValue { get; set; }
        double? MoisturecSmartCalTest70Value { get; set; }
        /// <summary>
        /// The 70, 100, 130 and 160 groups each repeat the same trio: a value with a plus and a
        /// minus tolerance.
        /// </summary>
        double? MoisturecSmartCalTest70TolValuePlus { get; set; }
        double? MoisturecSmartCalTest70TolValueMinus { get; set; }
        double? MoisturecSmartCalTest100Value { get; set; }
        double? MoisturecSmartCalTest100TolValuePlus { get; set; }
        double? MoisturecSmartCalTest100TolValueMinus { get; set; }
        double? MoisturecSmartCalTest130Value { get; set; }
        double? MoisturecSmartCalTest130TolValuePlus { get; set; }
        double? MoisturecSmartCalTest130TolValueMinus { get; set; }
        double? MoisturecSmartCalTest160Value { get; set; }
        double? MoisturecSmartCalTest160TolValuePlus { get; set; }
        double? MoisturecSmartCalTest160TolValueMinus { get; set; }
    }
}
