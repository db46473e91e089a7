/*
 * Declares model weighing configuration operations: bulk loading from a main file plus six
 * companion files, creation, and lookups by typed id, model, model name and manufacturer,
 * configuration name or the Godot query. It also covers saves from entities or download contracts
 * and comparison with a device weighing configuration.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelWeighingConfigurationProcess
    {
        /// <summary>
        /// Takes the main path plus one path for each related data set (eccentricity, sensitivity,
        /// repeatability, temperature, linearity and temperature tolerance), then a sequence
        /// number.
        /// </summary>
        void BulkLoadModelWeighingConfigurationsFromFile(string path,
            string eccentricityPath, string sensitivityPath,
            string repeatabilityPath, string temperaturePath,
            string linearityPath, string tempTolerancePath, int sequenceNumber);

        IModelWeighingConfiguration InitializeModelWeighingConfiguration();
        IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration);
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model);
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot();
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName, string configuraitonName, string manufacturer);
        IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration, bool loadAll = true);
        long AddUpdateModelWeighingConfigurationDownload(ModelWeighingConfigurationContract modelWeighingConfigurationDownload);
        /// <summary>
        /// Compares across two entity types, a model configuration and a device configuration,
        /// rather than two model configurations, and returns a bool.
        /// </summary>
        bool EqualsDeviceWeighingConfiguration(IModelWeighingConfiguration modelWighingConfiguration, IDeviceWeighingConfiguration deviceWeighingConfiguration);
    }
}
