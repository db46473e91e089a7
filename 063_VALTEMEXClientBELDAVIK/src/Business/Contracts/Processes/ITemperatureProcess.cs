/*
 * Declares temperature records tied to a weighing configuration. It offers initialize, save and
 * delete, and a list lookup by configuration identifier.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ITemperatureProcess
    {
        ITemperature InitializeTemperature();

        IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// loadAll defaults to true when omitted.
        /// </summary>
        ITemperature SaveTemperature(ITemperature sensitivity, bool loadAll = true);

        void DeleteTemperature(ITemperature temperature);
    }
}
