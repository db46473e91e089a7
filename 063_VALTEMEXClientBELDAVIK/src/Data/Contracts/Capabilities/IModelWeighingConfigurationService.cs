/*
 * Declares weighing configuration access: a bulk load from several files, and lookups by
 * identifier, by model, or by model name with manufacturer. It also offers a
 * GetModelWeighingConfigurationsByGodot listing, entity and download upserts, and deletion of an
 * entity.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelWeighingConfigurationService
    {
        /// <summary>
        /// Takes the configuration file path plus six more paths for eccentricity, sensitivity,
        /// repeatability, temperature, linearity and temperature tolerance data, all loaded under
        /// one sequence number. Linearity, repeatability and sensitivity records are also reachable
        /// per configuration through their own services.
        /// </summary>
        void BulkLoadModelWeighingConfigurationsFromFile(string configurationPath,
                                                                  string eccentricityPath,
                                                                  string sensitivityPath,
                                                                  string repeatabilityPath,
                                                                  string temperaturePath,
                                                                  string linearityPath,
                                                                  string tempTolerancePath,
                                                                  int sequenceNumber);

        IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration);

        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

        /// <summary>
        /// Narrows the name-and-manufacturer lookup by configuration name as well.
        /// </summary>
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName, string configuraitonName, string manufacturer);

        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model);

        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot();

        /// <summary>
        /// The entity upsert returns the saved entity, while the download upsert below takes a
        /// contract and returns a long.
        /// </summary>
        IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration);

        long AddUpdateModelWeighingConfigurationDownload(ModelWeighingConfigurationContract modelWeighingConfigurationDownload);

        void DeleteModelWeighingConfiguration(IModelWeighingConfiguration configuration);
    }
}
