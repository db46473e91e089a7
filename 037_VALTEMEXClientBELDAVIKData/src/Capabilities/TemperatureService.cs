/*
 * Saves, lists and deletes temperature entries that belong to a weighing configuration, with one
 * session per call. Saving casts the interface back to Entities.Temperature, so the caller must
 * pass that concrete type or the cast throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TemperatureService : ITemperatureService
    {
        #region Private Members

        /// <summary>
        /// Source of the per-call sessions.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public TemperatureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var session = _dac.Open())
            {
                // Keeps only entries whose Configuration key equals the given configuration id.
                var result = from l in session.Query<Entities.Temperature>()
                             where l.Configuration.Id == configurationId.Id
                             select l;

                // The conversion is called inside the using block, before the session is disposed.
                return result.ToList<Entities.Temperature, ITemperature>();
            }
        }

        public ITemperature SaveTemperature(ITemperature temperature)
        {
            using (var session = _dac.Open())
            {
                // The key returned by Save is written back onto the caller's object, which is then
                // returned.
                temperature.EntityId.Id = session.Save((Entities.Temperature)temperature);
            }
            return temperature;
        }

        public void DeleteTemperature(ITemperature temperature)
        {
            using (var session = _dac.Open())
            {
                // The stored copy is loaded by id and that loaded entity is passed to Delete.
                var storedTemperature = session.Read<Entities.Temperature>(temperature.EntityId.Id);
                session.Delete(storedTemperature);
            }
        }

        #endregion
    }
}
