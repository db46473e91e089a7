/*
 * Declares repeatability storage keyed by weighing configuration: fetch by configuration
 * identifier, save and get back the stored instance, or delete the entity.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IRepeatabilityService
    {
        IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        IRepeatability SaveRepeatability(IRepeatability repeatability);

        void DeleteRepeatability(IRepeatability repeatability);
    }
}
