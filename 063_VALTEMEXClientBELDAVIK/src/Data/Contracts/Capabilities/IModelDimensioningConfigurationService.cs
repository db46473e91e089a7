/*
 * Declares dimensioning configuration access along two write paths. An entity upsert returns the
 * saved entity, and a download upsert from a contract returns a long.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelDimensioningConfigurationService
    {
        IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

        IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration);

        /// <summary>
        /// Unlike most sibling lookups, this one takes a raw long instead of an Identifier.
        /// </summary>
        IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId);

        long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload);

        /// <summary>
        /// Deletion takes the entity itself rather than an id.
        /// </summary>
        void DeleteModelDimensioningConfiguration(IModelDimensioningConfiguration configuration);
    }
}
