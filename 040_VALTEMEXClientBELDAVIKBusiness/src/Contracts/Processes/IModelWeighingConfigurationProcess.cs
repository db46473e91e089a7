using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for model weighing configurations together with their related test data
   /// tables.
   /// </summary>
   public interface IModelWeighingConfigurationProcess
   {
      /// <summary>
      /// Bulks the loading of model weighing configurations from file.
      /// </summary>
      /// <param name="path">The path.</param>
      /// <param name="eccentricityPath">The eccentricity path.</param>
      /// <param name="sensitivityPath">The sensitivity path.</param>
      /// <param name="repeatabilityPath">The repeatability path.</param>
      /// <param name="temperaturePath">The temperature path.</param>
      /// <param name="linearityPath">The linearity path.</param>
      /// <param name="tempTolerancePath">The temp tolerance path.</param>
      /// <param name="sequenceNumber">The sequence number.</param>
      void BulkLoadModelWeighingConfigurationsFromFile(string path, string eccentricityPath, string sensitivityPath, string repeatabilityPath, string temperaturePath, string linearityPath, string tempTolerancePath, int sequenceNumber);

      #region Initialization

      IModelWeighingConfiguration InitializeModelWeighingConfiguration();

      #endregion

      #region GET methods

      IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration);

      IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);

      /// <summary>
      /// Looks up by model identifier, while the other lookups use names.
      /// </summary>
      IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model);

      /// <summary>
      /// Gets the model weighing configurations by godsdot.
      /// </summary>
      IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot();

      /// <summary>
      /// Matches on model name, configuration name and manufacturer name together.
      /// </summary>
      IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName,string configuraitonName, string manufacturer);
      #endregion GET methods

      #region AddUpdate local
      /// <summary>
      /// The loadAll flag defaults to true. Use the returned instance after the save.
      /// </summary>
      IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration, bool loadAll = true);

      #endregion

      #region Download

      long AddUpdateModelWeighingConfigurationDownload(ModelWeighingConfigurationContract modelWeighingConfigurationDownload);

      /// <summary>
      /// Checks whether non-editable properties of model weighing configuration equals 
      /// with device weighing configuration or not.
      /// </summary>
      /// <param name="modelWighingConfiguration">Model weighing configuration to check with device weighing configuration.</param>
      /// <param name="deviceWeighingConfiguration">Device weighing configuration to check with model weighing configuration.</param>
      /// <returns>True, if model weighing configuration and device weighing configuration has matching non-editable properties.</returns>
      bool EqualsDeviceWeighingConfiguration(IModelWeighingConfiguration modelWighingConfiguration, IDeviceWeighingConfiguration deviceWeighingConfiguration);

      #endregion Download
   }
}
