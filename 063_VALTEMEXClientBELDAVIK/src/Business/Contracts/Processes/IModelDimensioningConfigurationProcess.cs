/*
 * Declares model dimensioning configuration operations: creating an empty instance, looking up by
 * id or by model name and manufacturer, and saving either an entity or a downloaded contract.
 * Entity saves return the entity, while contract saves return a long.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelDimensioningConfigurationProcess
    {
        IModelDimensioningConfiguration InitializeModelDimensioningConfiguration();
        IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer);
        IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration, bool loadAll = true);
        IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId);
        long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload);
    }
}
