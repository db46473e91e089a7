/*
 * Declares repeatability operations tied to a model weighing configuration: creation, lookup by
 * configuration id, saving with a loadAll flag that defaults to true, and deletion.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IRepeatabilityProcess
    {
        IRepeatability InitializeRepeatability();
        IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);
        IRepeatability SaveRepeatability(IRepeatability repeatability, bool loadAll = true);
        void DeleteRepeatability(IRepeatability repeatability);
    }
}
