/*
 * Declares how model automatic weighing configurations are initialized, looked up by model name
 * and manufacturer or by id, saved locally, added or updated from a downloaded contract, and bulk
 * loaded from a file path. Changed configurations can be fetched as a list or only tested for
 * existence.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IModelAutomaticWeighingConfigurationProcess
   {
      #region Initializations

      IModelAutomaticWeighingConfiguration InitializeModelAutomaticWeighingConfiguration();

      #endregion

      #region GET methods

      IList<IModelAutomaticWeighingConfiguration> GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

      #endregion GET methods

      #region AddUpdate Local

      IModelAutomaticWeighingConfiguration AddUpdateModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration, bool loadAll = true);

      IModelAutomaticWeighingConfiguration GetModelAutomaticWeighingConfiguration(long modelAutomaticWeighingConfigurationId);

      IList<IModelAutomaticWeighingConfiguration> GetChangedModelAutomaticWeighingConfigurations();

      /// <summary>
      /// Answers whether any changed configurations exist without returning them, unlike
      /// GetChangedModelAutomaticWeighingConfigurations.
      /// </summary>
      bool GetChangedModelAutomaticWeighingConfigurationsExist();

      #endregion

      #region Download

      /// <summary>
      /// Returns a long rather than an entity, unlike the local AddUpdate method.
      /// </summary>
      long AddUpdateModelAutomaticWeighingConfigurationDownload(ModelAutomaticWeighingConfigurationContract modelAutomaticWeighingConfigurationDownload);

      #endregion Download

      #region Import from file

      /// <summary>
      /// Bulks the loading of model automatic weighing configurations from file.
      /// </summary>
      /// <param name="path">The path.</param>
      void BulkLoadModelAutomaticWeighingConfigurationsFromFile(string path);

      #endregion
   }
}
