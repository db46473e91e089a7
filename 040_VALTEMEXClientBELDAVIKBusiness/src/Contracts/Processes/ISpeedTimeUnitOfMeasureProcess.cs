
/*
 * Declares lookups of speed time units of measure: the full list, or one unit found by the name
 * passed as uom.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Business process contract of SpeedTimeUnitOfMeasureProcess.
    /// </summary>
    public interface ISpeedTimeUnitOfMeasureProcess
    {
        /// <summary>
        /// Type names are fully qualified because the file has no using directives.
        /// </summary>
        System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedTimeUnitOfMeasure> GetAllSpeedTimeUnitOfMeasures();
        VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedTimeUnitOfMeasure GetSpeedTimeUnitOfMeasureByName(string uom);
    }
}
