namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Model automatic weighing configuration service interface contract.
    /// </summary>
    public interface IModelAutomaticWeighingConfigurationService
    {
        /// <summary>
        /// Gets a list of model automatic weighing configuration by model name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Returns a list of model automatic weighing configurations.</returns>
        IList<IModelAutomaticWeighingConfiguration> GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

        /// <summary>
        /// Adds or updates a model automatic weighing configuration.
        /// </summary>
        /// <param name="modelAutomaticWeighingConfiguration">The model automatic weighing configuration.</param>
        /// <returns>Returns the updated model automatic weighing configuration.</returns>
        IModelAutomaticWeighingConfiguration AddUpdateModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration);

        /// <summary>
        /// Gets ms.a.w.c. by id.
        /// </summary>
        /// <param name="modelAutomaticWeighingConfigurationId">ms.a.w.c. identifier</param>
        /// <returns>ms.a.w.c.</returns>
        IModelAutomaticWeighingConfiguration GetModelAutomaticWeighingConfiguration(long modelAutomaticWeighingConfigurationId);

        /// <summary>
        /// Adds or updates a model automatic weighing configuration download.
        /// </summary>
        /// <param name="modelAutomaticWeighingConfigurationDownload">The model automatic weighing configuration download.</param>
        /// <returns>Returns the model automatic weighing configuration identifier.</returns>
        long AddUpdateModelAutomaticWeighingConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.ModelAutomaticWeighingConfigurationContract modelAutomaticWeighingConfigurationDownload);

        /// <summary>
        /// Loads a List of changed and ready to sync model automatic weighing configurations
        /// </summary>
        /// <returns>▲ A list of model automatic weighing configuration</returns>
        IList<IModelAutomaticWeighingConfiguration> GetChangedModelAutomaticWeighingConfigurations();

        /// <summary>
        /// Returns true where there are changed model automatic weighing configurations
        /// </summary>
        /// <returns>▲ A bool </returns>
        bool GetChangedModelAutomaticWeighingConfigurationsExist();

        /// <summary>
        /// Deletes the model automatic weighing configuration.
        /// </summary>
        /// <param name="configuration">▶ The configuration that will be deleted.</param>
        void DeleteModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration configuration);

        /// <summary>
        /// Bulk load ma weighing configurations from a file.
        /// </summary>
        /// <param name="path">The file path.</param>
        void BulkLoadModelAutomaticWeighingConfigurationsFromFile(string path);
    }
}
