namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Model barcode configuration service interface contract.
    /// </summary>
    public interface IModelBarcodeConfigurationService
    {
        /// <summary>
        /// Gets a list of model barcode configurations.
        /// </summary>
        /// <returns>Returns a list of model barcode configurations.</returns>
        IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations();

        /// <summary>
        /// Gets a model barcode configuration by its identifier.
        /// </summary>
        /// <param name="id">▶ The model barcode configuration identifier.</param>
        /// <returns>▲ A model barcode configuration.</returns>
        IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id);

        /// <summary>
        /// Adds or updates a barcode configuration download.
        /// </summary>
        /// <param name="configurration">The barcode configuration.</param>
        /// <returns>Returns the identifier of the barcode configuration.</returns>
        long AddUpdateModelBarcodeConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.ModelBarcodeConfigurationContract configurration);

        /// <summary>
        /// Gets a list of barcode configurations by model name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Returns a list of barcode configurations.</returns>
        IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
    }
}
