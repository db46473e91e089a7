
/*
 * Declares lookups of speed length units of measure: the full list, or one unit found by the name
 * passed as uom.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Business process contract of SpeedLengthUnitOfMeasureProcess.
    /// </summary>
    public interface ISpeedLengthUnitOfMeasureProcess
    {
        /// <summary>
        /// Type names are fully qualified because the file has no using directives.
        /// </summary>
        System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedLengthUnitOfMeasure> GetAllSpeedLengthUnitOfMeasures();
        VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedLengthUnitOfMeasure GetSpeedLengthUnitOfMeasureByName(string uom);
    }
}
