/*
 * Contract for reading temperature units of measure, either as the whole list or as one unit
 * looked up by name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITemperatureUnitOfMeasureService
    {
        IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures();
        ITemperatureUnitOfMeasure GetTemperatureUnitOfMeasureByName(string name);
    }
}
