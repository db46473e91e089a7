/*
 * Stores and retrieves the dimensioning configurations of device models, and each call opens and
 * disposes its own data access scope. Interactive saves treat the model as the natural key: the
 * first existing configuration for that model is looked up and its id reused, so the entity save
 * overwrites it rather than adding another. Configurations from the download service bypass the
 * entities and are flattened into 21 typed parameters for a named database command. Reads return
 * the concrete ModelDimensioningConfiguration entities typed as IModelDimensioningConfiguration,
 * and deletion reloads the entity by id in its own scope before removing it.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class ModelDimensioningConfigurationService: IModelDimensioningConfigurationService
    {
        /// <summary>
        /// Source of data access scopes; no session or entity is held between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ModelDimensioningConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Adds or updates the model dimensioning configuration.
        /// </summary>
        /// <param name="modelDimensioningConfiguration">The model dimensioning configuration.</param>
        public IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration)
        {
            using (var dataAccess = _dac.Open())
            {
                // Matching is by model id alone, so the caller does not need the stored id. For
                // example, an input whose Model.Id is 12 takes over the id of the configuration
                // that already points at model 12. Model must be set on the input because its Id
                // is read here.
                var existingConfiguration = dataAccess.Query<ModelDimensioningConfiguration>().FirstOrDefault(m => m.Model.Id == modelDimensioningConfiguration.Model.Id);
                if (existingConfiguration != null)
                    modelDimensioningConfiguration.EntityId.Id = existingConfiguration.EntityId.Id;
                // The input must be a ModelDimensioningConfiguration instance, or the cast throws
                // InvalidCastException. The id returned by Save is written back, so the caller's
                // object carries the stored id, including one newly assigned on first insert.
                modelDimensioningConfiguration.EntityId.Id = ((ModelDimensioningConfiguration)modelDimensioningConfiguration).Save(dataAccess);
                return modelDimensioningConfiguration;
            }
        }

        /// <summary>
        /// Gets the model dimensioning configuration.
        /// </summary>
        /// <param name="modelDimensioningConfigurationId">The model dimensioning configuration id.</param>
        public IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns null when no configuration has the id, because of FirstOrDefault.
                return dataAccess.Query<ModelDimensioningConfiguration>().Where(c => c.Id == modelDimensioningConfigurationId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Add/Update model dimensioning configuration from the download service
        /// </summary>
        public long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload)
        {
            using (var dataAccess = _dac.Open())
            {
                // MaxObjectSize, MinObjectSize, Readability and Tolerance each supply three sizes,
                // so all four must be non-null on the contract. Every size goes in as Decimal,
                // under a name that joins the group and the axis, such as MaxObjectSizeWidth.
                var parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("ServerId",modelDimensioningConfigurationDownload.ServerId, NHibernateUtil.Int64),
                    dataAccess.GetParameter("ModelServerId", modelDimensioningConfigurationDownload.ModelServerId, NHibernateUtil.Int64),
                    dataAccess.GetParameter("Name", modelDimensioningConfigurationDownload.Name, NHibernateUtil.String),
                    dataAccess.GetParameter("MaxConveyorSpeed", modelDimensioningConfigurationDownload.MaxConveyorSpeed, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MaxObjectSizeHeight", modelDimensioningConfigurationDownload.MaxObjectSize.Heigth, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MaxObjectSizeWidth",  modelDimensioningConfigurationDownload.MaxObjectSize.Width, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MaxObjectSizeLength", modelDimensioningConfigurationDownload.MaxObjectSize.Length, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MinObjectSizeHeight", modelDimensioningConfigurationDownload.MinObjectSize.Heigth, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MinObjectSizeWidth", modelDimensioningConfigurationDownload.MinObjectSize.Width, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("MinObjectSizeLength", modelDimensioningConfigurationDownload.MinObjectSize.Length, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ReadabilityHeight", modelDimensioningConfigurationDownload.Readability.Heigth, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ReadabilityWidth", modelDimensioningConfigurationDownload.Readability.Width, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ReadabilityLength", modelDimensioningConfigurationDownload.Readability.Length, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ToleranceHeight", modelDimensioningConfigurationDownload.Tolerance.Heigth, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ToleranceWidth", modelDimensioningConfigurationDownload.Tolerance.Width, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ToleranceLength", modelDimensioningConfigurationDownload.Tolerance.Length, NHibernateUtil.Decimal),
                    dataAccess.GetParameter("ConveyorSpeedUnitOfMeasure", modelDimensioningConfigurationDownload.ConveyorSpeedUnitOfMeasure, NHibernateUtil.String),
                    dataAccess.GetParameter("DimensionerType", modelDimensioningConfigurationDownload.DimensionerType, NHibernateUtil.String),
                    dataAccess.GetParameter("LengthUnitOfMeasure", modelDimensioningConfigurationDownload.LengthUnitOfMeasure, NHibernateUtil.String),
                    dataAccess.GetParameter("CustomConfiguration", modelDimensioningConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean),
                    dataAccess.GetParameter("ApprovalNumber", modelDimensioningConfigurationDownload.ApprovalNumber, NHibernateUtil.String),
                };
                // The command's single result comes back as a long, and nothing on the contract is
                // updated with it.
                return dataAccess.ExecuteScalar<long>("AddUpdateModelDimensioningConfigurationDownload", parameters);
            }
        }

        /// <summary>
        /// Delete Model Dimensioning Configuration
        /// </summary>
        public void DeleteModelDimensioningConfiguration(IModelDimensioningConfiguration configuration)
        {
            using (var dataAccess = _dac.Open())
            {
                // The entity is read again inside this scope instead of deleting the passed
                // object, so only EntityId.Id is taken from the argument.
                var existing = dataAccess.Read<ModelDimensioningConfiguration>(configuration.EntityId.Id);
                dataAccess.Delete(existing);
            }
        }

        /// <summary>
        /// Gets the configurations of the models with the given name made by the given manufacturer.
        /// </summary>
        public IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            using (var context = _dac.Open())
            {
                // Both names must match exactly. The query runs at the first ToList inside the
                // open scope, and the cast to the interface happens afterwards in memory.
                return context.Query<ModelDimensioningConfiguration>()
                    .Where(c => c.Model.Name == modelName && c.Model.Manufacturer.Name == manufacturer)
                    .ToList()
                    .Cast<IModelDimensioningConfiguration>()
                    .ToList();
            }
        }
    }
}
