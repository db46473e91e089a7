/*
 * Declares sensitivity operations tied to a model weighing configuration: creation, lookup by
 * configuration id, saving with a loadAll flag that defaults to true, and deletion.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISensitivityProcess
    {
        ISensitivity InitializeSensitivity();
        ISensitivity GetSensitivityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);
        ISensitivity SaveSensitivity(ISensitivity sensitivity, bool loadAll = true);
        void DeleteSensitivity(ISensitivity sensitivity);
    }
}
