namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Model dimensioning configuration service interface contract.
    /// </summary>
    public interface IModelDimensioningConfigurationService
    {
        /// <summary>
        /// Gets a list of model dimensioning configuration by model name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Returns a list of model dimensioning configurations.</returns>
        IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

        /// <summary>
        /// Adds or updates a model dimensioning configuration.
        /// </summary>
        /// <param name="modelDimensioningConfiguration">The model dimensioning configuration.</param>
        /// <returns>Returns the updated model dimensioning configuration.</returns>
        IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration);

        /// <summary>
        /// Gets model dimensioning configuration by id.
        /// </summary>
        /// <param name="modelDimensioningConfigurationId">model dimensioning configuration identifier</param>
        /// <returns>model dimensioning configuration</returns>
        IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId);

        /// <summary>
        /// Adds or updates a model dimensioning configuration download.
        /// </summary>
        /// <param name="modelDimensioningConfigurationDownload">The model dimensioning configuration download.</param>
        /// <returns>Returns the model dimensioning configuration identifier.</returns>
        long AddUpdateModelDimensioningConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload);
        
        /// <summary>
        /// Deletes the model dimensioning configuration.
        /// </summary>
        /// <param name="configuration">▶ The configuration that will be deleted.</param>
        void DeleteModelDimensioningConfiguration(IModelDimensioningConfiguration configuration);
    }
}
