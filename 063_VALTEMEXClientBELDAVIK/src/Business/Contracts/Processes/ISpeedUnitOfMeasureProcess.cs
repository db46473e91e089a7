/*
 * Declares read-only lookup of speed units of measure, either all of them as an enumerable or one
 * by name.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ISpeedUnitOfMeasureProcess
    {
        IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure();

        ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name);
    }
}
