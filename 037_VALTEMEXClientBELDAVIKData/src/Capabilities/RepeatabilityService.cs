/*
 * Reads, saves and deletes repeatability rows that belong to a weighing configuration, each in its
 * own short-lived context. The configuration service's delete calls the delete method here once
 * per matching row.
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
    class RepeatabilityService : IRepeatabilityService
    {
        private readonly IDataAccessComponent _dac;

        public RepeatabilityService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var context = _dac.Open())
            {
                // Only the first repeatability row for the configuration is returned, or null when
                // there is none.
                return context.Query<Repeatability>().Where(l => l.Configuration.Id == configurationId.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// The argument must be a concrete Repeatability, or the cast throws. The id returned by
        /// Save is copied back onto the entity, so an inserted row's id is visible to the caller.
        /// </summary>
        public IRepeatability SaveRepeatability(IRepeatability repeatability)
        {
            using (var context = _dac.Open())
            {
                repeatability.EntityId.Id = context.Save((Repeatability)repeatability);
            }

            return repeatability;
        }

        public void DeleteRepeatability(IRepeatability repeatability)
        {
            using (var context = _dac.Open())
            {
                // The row is read again by id on the new context, and that copy is deleted.
                context.Delete(context.Read<Repeatability>(repeatability.EntityId.Id));
            }
        }
    }
}
