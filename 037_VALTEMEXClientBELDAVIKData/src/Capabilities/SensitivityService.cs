/*
 * Reads, saves and deletes sensitivity rows of a weighing configuration, each in its own
 * short-lived context. The configuration service's delete calls the delete method here for each
 * sensitivity row of the configuration.
 */
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate.Util;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SensitivityService : ISensitivityService
    {
        private readonly IDataAccessComponent _dac;

        public SensitivityService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ISensitivity GetSensitivityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var context = _dac.Open())
            {
                // Returns the first sensitivity row found for that configuration id, or null if
                // none exists.
                return context.Query<Sensitivity>().Where(l => l.Configuration.Id == configurationId.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Only a concrete Sensitivity can be saved, because of the cast. The id that Save returns
        /// is written back to EntityId, so callers see the new id after an insert.
        /// </summary>
        public ISensitivity SaveSensitivity(ISensitivity sensitivity)
        {
            using (var context = _dac.Open())
            {
                sensitivity.EntityId.Id = context.Save((Sensitivity)sensitivity);
            }

            return sensitivity;
        }

        public void DeleteSensitivity(ISensitivity sensitivity)
        {
            using (var context = _dac.Open())
            {
                // Deletion works from the id alone: the row is loaded on this context and deleted
                // from there.
                context.Delete(context.Read<Sensitivity>(sensitivity.EntityId.Id));
            }
        }
    }
}
