/*
 * Temperature tolerance for a model weighing configuration: decimal readability values and range
 * bounds, whole-number tolerances above and below, a unit, and a set of nullable MoisturecSmartCal
 * values.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Temperature Tolerance.
    /// </summary>
    [ContractClass(typeof(TemperatureToleranceContracts))]
    public interface ITemperatureTolerance : IEntity<ITemperatureTolerance>
    {

        IModelWeighingConfiguration Configuration { get; set; }
        decimal MoistureReadability { get; set; }

        decimal ReadabilityTemperature { get; set; }

        decimal ReadabilityRangeFrom { get; set; }


        decimal ReadabilityRangeTo { get; set; }

        /// <summary>
        /// ToleranceAbove and ToleranceBelow are long, so they hold whole numbers only, unlike the
        /// decimal readability fields beside them.
        /// </summary>
        long ToleranceAbove { get; set; }

        long ToleranceBelow { get; set; }

        ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }

        double? MoisturecSmartCalReadabilityValue { get; set; }

        double? MoisturecSmartCalTestTempValue { get; set; }

        double? MoisturecSmartCalTestTimeValue { get; set; }

        /// <summary>
        /// The Test70, Test100, Test130 and Test160 groups each hold a value plus a plus and a
        /// minus tolerance; all are double?, so any of them may be null.
        /// </summary>
        double? MoisturecSmartCalTest70Value { get; set; }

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
