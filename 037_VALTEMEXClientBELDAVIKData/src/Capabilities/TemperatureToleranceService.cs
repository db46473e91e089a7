/*
 * Keeps the temperature tolerance for a weighing configuration: it reads the tolerance by
 * configuration id, saves it and deletes it. Each call opens its own session. Saving casts to
 * Entities.TemperatureTolerance, so other implementations of the interface throw
 * InvalidCastException.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TemperatureToleranceService : ITemperatureToleranceService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public TemperatureToleranceService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var session = _dac.Open())
            {
                // Returns null when the configuration has no tolerance; if several rows match,
                // only one is returned and no ordering decides which.
                return (from l in session.Query<Entities.TemperatureTolerance>()
                        where l.Configuration.Id == configurationId.Id
                        select l).FirstOrDefault();
            }
        }

        public ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            using (var session = _dac.Open())
            {
                // The key from Save is assigned back onto the caller's object, so the same
                // instance comes back with its id.
                temperatureTolerance.EntityId.Id = session.Save((Entities.TemperatureTolerance)temperatureTolerance);
            }
            return temperatureTolerance;
        }

        public void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            using (var session = _dac.Open())
            {
                // Delete receives the entity loaded by id, not the object the caller passed.
                var storedTolerance = session.Read<Entities.TemperatureTolerance>(temperatureTolerance.EntityId.Id);
                session.Delete(storedTolerance);
            }
        }

        #endregion
    }
}
