using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Declares linearity storage keyed by weighing configuration: fetch by configuration
    /// identifier, save and get back the stored instance, or delete.
    /// </summary>
    internal interface ILinearityService
    {
        ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        ILinearity SaveLinearity(ILinearity linearity);

        void DeleteLinearity(ILinearity linearity);
    }
}
