/*
 * Reads temperature units of measure, opening a data access scope per call and returning either
 * every unit or the first unit with a given name.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class TemperatureUnitOfMeasureService : ITemperatureUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public TemperatureUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Returns all temperature unit of measures
        /// </summary>
        /// <returns></returns>
        public IList<Contracts.Entities.ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures()
        {
            using (var dataAccess = _dac.Open())
            {
                // The inner ToList reads the rows while the scope is open; the Cast and the second
                // ToList only retype that list to the contract interface.
                return dataAccess.Query<TemperatureUnitOfMeasure>().Select(c => c).ToList().Cast<Contracts.Entities.ITemperatureUnitOfMeasure>().ToList();
            }
        }


        /// <summary>
        /// Gets a temperature unit of measure given its name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Contracts.Entities.ITemperatureUnitOfMeasure GetTemperatureUnitOfMeasureByName(string name)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns null when no unit has that name, and the first match when several units
                // share it.
                return dataAccess.Query<TemperatureUnitOfMeasure>().Where(c => c.Name == name).FirstOrDefault();
            }
        }
    }
}
