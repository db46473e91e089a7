/*
 * Declares reads of model barcode configurations, either all of them, one by identifier, or those
 * matching a model name and manufacturer. It also declares an add-or-update from a downloaded
 * contract that returns a long.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IModelBarcodeConfigurationProcess
   {
      #region GET methods

      IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations();

      IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id);

      #endregion GET methods

      #region Download

      long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration);

      #endregion Download

      /// <summary>
      /// Both arguments are names; the manufacturer is passed by name, not by identifier.
      /// </summary>
      IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
   }
}
