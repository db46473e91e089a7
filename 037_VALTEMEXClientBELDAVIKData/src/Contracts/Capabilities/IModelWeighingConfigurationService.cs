namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Model weighing configuration service interface contract.
    /// </summary>
    public interface IModelWeighingConfigurationService
    {
        /// <summary>
        /// Bulks the load model weighing configurations from file.
        /// </summary>
        /// <param name="configurationPath">The configuration path.</param>
        /// <param name="eccentricityPath">The eccentricity path.</param>
        /// <param name="sensitivityPath">The sensitivity path.</param>
        /// <param name="repeatabilityPath">The repeatability path.</param>
        /// <param name="temperaturePath">The temperature path.</param>
        /// <param name="linearityPath">The linearity path.</param>
        /// <param name="tempTolerancePath">The temperature tolerance path.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        void BulkLoadModelWeighingConfigurationsFromFile(
            string configurationPath,
            string eccentricityPath,
            string sensitivityPath,
            string repeatabilityPath,
            string temperaturePath,
            string linearityPath,
            string tempTolerancePath,
            int sequenceNumber);

        /// <summary>
        /// Gets a model weighing configuration by a configuration identifier.
        /// </summary>
        /// <param name="modelWeighingConfiguration">The model weighing configuration identifier.</param>
        /// <returns>Returns a model weighing configuration.</returns>
        IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration);

        /// <summary>
        /// Gets a list of model weighing configurations by model name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Returns a list of model weighing configurations.</returns>
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

        /// <summary>
        /// Gets a list of model weighing configurations by model name, configuration name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="configuraitonName">The configuration name.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Returns a list of model weighing configurations.</returns>
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName, string configuraitonName, string manufacturer);

        /// <summary>
        /// Gets a list of model weighing configuration by a model.
        /// </summary>
        /// <param name="model">The model identifier.</param>
        /// <returns>Returns a list of model weighing configurations.</returns>
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model);

        /// <summary>
        /// Gets models weighing configurations with godot = 1 (true).
        /// </summary>
        /// <returns>Returns a list of model weighing configurations.</returns>
        IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot();

        /// <summary>
        /// Adds the or update model weighing configuration.
        /// </summary>
        /// <param name="modelWeighingConfiguration">The model weighing configuration.</param>
        /// <returns>Returns an model weighing configuration.</returns>
        IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration);

        /// <summary>
        /// Adds the or update model weighing configuration download.
        /// </summary>
        /// <param name="modelWeighingConfigurationDownload">The model weighing configuration download.</param>
        /// <returns>Returns an identifier of an configuration.</returns>
        long AddUpdateModelWeighingConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.ModelWeighingConfigurationContract modelWeighingConfigurationDownload);

        /// <summary>
        /// Deletes the model weighing configuration.
        /// </summary>
        /// <param name="configuration">▶ The configuration that will be deleted.</param>
        void DeleteModelWeighingConfiguration(IModelWeighingConfiguration configuration);
    }
}
