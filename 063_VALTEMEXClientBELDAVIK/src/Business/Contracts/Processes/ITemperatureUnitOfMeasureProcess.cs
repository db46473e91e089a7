/*
 * Declares one read-only query that returns every temperature unit of measure as a list.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ITemperatureUnitOfMeasureProcess
    {
        IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures();
    }
}
