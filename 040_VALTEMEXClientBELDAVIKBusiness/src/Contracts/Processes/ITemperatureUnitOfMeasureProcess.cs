using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Read-only contract listing the temperature units of measure; it offers no way to add, change
    /// or remove them.
    /// </summary>
    public interface ITemperatureUnitOfMeasureProcess
    {
        /// <summary>
        /// Obtiene todas las unidades de medida de temperatura
        /// </summary>
        /// <returns>Lista de todas las unidades de medida de temperatura existentes</returns>
        IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures();
    }
}
