/*
 * Declares how model dimensioning configurations are initialized, listed by model name and
 * manufacturer, fetched by a plain long id, saved locally, and added or updated from a downloaded
 * contract.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IModelDimensioningConfigurationProcess
   {
      #region Initializations

      IModelDimensioningConfiguration InitializeModelDimensioningConfiguration();

      #endregion


      #region GET methods

      IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

      #endregion GET methods

      #region AddUpdate Local

      /// <summary>
      /// Returns an instance of the same type; loadAll defaults to true when omitted.
      /// </summary>
      IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration, bool loadAll = true);

      IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId);

      #endregion

      #region Download

      /// <summary>
      /// Returns a long, unlike the local save, which returns the entity.
      /// </summary>
      long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload);

      #endregion Download
   }
}
