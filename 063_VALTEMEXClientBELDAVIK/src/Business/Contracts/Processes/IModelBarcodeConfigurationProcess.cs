/*
 * Declares model barcode configuration operations: listing all of them, fetching one by typed id,
 * looking up by model name and manufacturer, and adding or updating from a
 * ModelBarcodeConfigurationContract, which returns a long.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelBarcodeConfigurationProcess
    {
        IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations();
        IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id);
        long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration);
        IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
    }
}
