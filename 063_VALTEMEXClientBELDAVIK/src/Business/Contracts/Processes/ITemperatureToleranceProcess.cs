/*
 * Declares temperature tolerance records with initialize, save and delete. Its configuration
 * lookup returns a single tolerance, unlike the temperature contract's list.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ITemperatureToleranceProcess
    {
        ITemperatureTolerance InitializeTemperatureTolerance();

        ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// loadAll defaults to true when omitted, so only an explicit false takes the other path.
        /// </summary>
        ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance sensitivity, bool loadAll = true);

        void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance);
    }
}
