/*
 * Declares barcode configuration reads, either all, by identifier, or by model name and
 * manufacturer. It also declares an upsert fed from a ModelBarcodeConfigurationContract that
 * returns a long.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelBarcodeConfigurationService
    {
        IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations();

        IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id);

        long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration);

        /// <summary>
        /// Returns a list, so one model name and manufacturer pair can yield several
        /// configurations.
        /// </summary>
        IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
    }
}
