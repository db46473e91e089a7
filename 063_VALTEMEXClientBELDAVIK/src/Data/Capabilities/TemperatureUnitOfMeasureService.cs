/*
 * Reads temperature units of measure, either all of them or one by name, opening and disposing a
 * fresh session for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TemperatureUnitOfMeasureService : ITemperatureUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public TemperatureUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures()
        {
            using (IDataAccess session = _dac.Open())
            {
                // The first ToList runs the query while the session is still open, and the cast
                // then exposes the results through the interface type.
                return session.Query<TemperatureUnitOfMeasure>().Select(c => c).ToList().Cast<ITemperatureUnitOfMeasure>().ToList();
            }
        }

        public ITemperatureUnitOfMeasure GetTemperatureUnitOfMeasureByName(string name)
        {
            using (IDataAccess session = _dac.Open())
            {
                // Returns the first unit whose name matches exactly, or null when none match.
                return session.Query<TemperatureUnitOfMeasure>().Where(c => c.Name == name).FirstOrDefault();
            }
        }
    }
}
