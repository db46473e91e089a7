/*
 * Stores automatic-weighing configurations tied to models and reads back the ones still flagged as
 * changed. In AddUpdate a configuration is unique per model: an existing row for the same model
 * lends its id, so the save updates that row. Server downloads bypass the entity and go through a
 * stored procedure with explicitly typed parameters, and a bulk load runs a script built from a
 * file path. The two changed-configuration methods share one filter, so a caller can check with
 * the first before loading with the second.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Type;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class ModelAutomaticWeighingConfigurationService : IModelAutomaticWeighingConfigurationService
    {
        private readonly IDataAccessComponent _dac;

        public ModelAutomaticWeighingConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IModelAutomaticWeighingConfiguration AddUpdateModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration)
        {
            using (var dac = _dac.Open())
            {
               // Matching is by model id only, so this path keeps at most one configuration per
               // model; FirstOrDefault takes one if several already exist.
               var configuration = dac.Query<ModelAutomaticWeighingConfiguration>().FirstOrDefault(m => m.Model.Id == modelAutomaticWeighingConfiguration.Model.Id);

               if (configuration != null)
               {
                   // Copying the existing id onto the incoming object makes the following save
                   // target that row instead of creating a second one for the model.
                   modelAutomaticWeighingConfiguration.EntityId.Id = configuration.EntityId.Id;
               }

               // The cast needs the concrete ModelAutomaticWeighingConfiguration, and any other
               // implementation of the interface throws InvalidCastException. The id returned by
               // Save is written back so the caller sees it on the returned object.
               modelAutomaticWeighingConfiguration.EntityId.Id = ((ModelAutomaticWeighingConfiguration) modelAutomaticWeighingConfiguration).Save(dac);
               return modelAutomaticWeighingConfiguration;
            }
        }

        public long AddUpdateModelAutomaticWeighingConfigurationDownload(ModelAutomaticWeighingConfigurationContract modelAutomaticWeighingConfigurationDownload)
        {
            using (var dac = _dac.Open())
            {
                // Each value carries an explicit NHibernate type, so the parameter type does not
                // depend on the value. Some parameter names differ from the contract's properties:
                // Class takes ClassName and Mass takes MassUnitOfMeasure.
                var parameters = new List<IParameter>
                {
                    dac.GetParameter("ServerId", modelAutomaticWeighingConfigurationDownload.ServerId, NHibernateUtil.Int64),
                    dac.GetParameter("ModelServerId", modelAutomaticWeighingConfigurationDownload.ModelServerId, NHibernateUtil.Int64),
                    dac.GetParameter("ChildConfigurationsJson", modelAutomaticWeighingConfigurationDownload.ChildConfigurationsJson, NHibernateUtil.String),
                    dac.GetParameter("Name", modelAutomaticWeighingConfigurationDownload.Name, NHibernateUtil.String),
                    dac.GetParameter("AutomaticWeighingType", modelAutomaticWeighingConfigurationDownload.AutomaticWeighingType, NHibernateUtil.String),
                    dac.GetParameter("NumberOfLanes", modelAutomaticWeighingConfigurationDownload.NumberOfLanes, NHibernateUtil.Int32),
                    dac.GetParameter("WeighingConveyorsPerLanes", modelAutomaticWeighingConfigurationDownload.WeighingConveyorsPerLanes, NHibernateUtil.Int32),
                    dac.GetParameter("Class", modelAutomaticWeighingConfigurationDownload.ClassName, NHibernateUtil.String),
                    dac.GetParameter("Mass", modelAutomaticWeighingConfigurationDownload.MassUnitOfMeasure, NHibernateUtil.String),
                    dac.GetParameter("SpeedLengthUnitOfMeasure", modelAutomaticWeighingConfigurationDownload.SpeedLengthUnitOfMeasure, NHibernateUtil.String),
                    dac.GetParameter("SpeedTimeUnitOfMeasure", modelAutomaticWeighingConfigurationDownload.SpeedTimeUnitOfMeasure, NHibernateUtil.String),
                    dac.GetParameter("LengthUnitOfMeasure", modelAutomaticWeighingConfigurationDownload.LengthUnitOfMeasure, NHibernateUtil.String),
                    dac.GetParameter("MaxBeltSpeed", modelAutomaticWeighingConfigurationDownload.MaxBeltSpeed, NHibernateUtil.Decimal),
                    dac.GetParameter("LaneWidth", modelAutomaticWeighingConfigurationDownload.LaneWidth, NHibernateUtil.Decimal),
                    dac.GetParameter("IsBidirectional", modelAutomaticWeighingConfigurationDownload.IsBidirectional, NHibernateUtil.Boolean),
                    dac.GetParameter("CustomConfiguration", modelAutomaticWeighingConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean)
                };

                return dac.ExecuteScalar<long>("AddUpdateModelAutomaticWeighingConfigurationDownload", parameters);
            }
        }

        public void DeleteModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration configuration)
        {
            using (var dac = _dac.Open())
            {
                // Only the id of the passed configuration is used; the row is read again inside
                // this scope and that loaded instance is deleted.
                dac.Delete(dac.Read<ModelAutomaticWeighingConfiguration>(configuration.EntityId.Id));
            }
        }

        public bool GetChangedModelAutomaticWeighingConfigurationsExist()
        {
            using (var dac = _dac.Open())
            {
                // A row counts as changed when DataHasChanged is set or it has no ServerId, and
                // this filter must stay identical to the one in
                // GetChangedModelAutomaticWeighingConfigurations.
                return dac.Query<ModelAutomaticWeighingConfiguration>().Any(c => c.DataHasChanged || !c.ServerId.HasValue);
            }
        }

        public IList<IModelAutomaticWeighingConfiguration> GetChangedModelAutomaticWeighingConfigurations()
        {
            using (var dac = _dac.Open())
            {
                return dac.Query<ModelAutomaticWeighingConfiguration>()
                    .Where(c => c.DataHasChanged || !c.ServerId.HasValue).ToList<ModelAutomaticWeighingConfiguration, IModelAutomaticWeighingConfiguration>();
            }
        }

        public IModelAutomaticWeighingConfiguration GetModelAutomaticWeighingConfiguration(long modelAutomaticWeighingConfigurationId)
        {
            using (var dac = _dac.Open())
            {
                return dac.Query<ModelAutomaticWeighingConfiguration>().Where(c => c.Id == modelAutomaticWeighingConfigurationId).FirstOrDefault();
            }
        }

        public void BulkLoadModelAutomaticWeighingConfigurationsFromFile(string path)
        {
            using (var dac = _dac.Open())
            {
                string sql = Utility.GetBulkLoadScript("ModelAutomaticWeighingConfiguration", path);
                // The SQL comes from Utility.GetBulkLoadScript, built from the table name and the
                // file path, and runs without parameters.
                dac.Execute(sql, null, false);
            }
        }

        /// <summary>
        /// Gets the configurations of the models with the given name made by the given manufacturer.
        /// </summary>
        public IList<IModelAutomaticWeighingConfiguration> GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            // Both names are matched by exact equality, and all matching configurations are
            // returned, which may be an empty list.
            using (var context = _dac.Open())
            {
                return context.Query<ModelAutomaticWeighingConfiguration>()
                    .Where(c => c.Model.Name == modelName && c.Model.Manufacturer.Name == manufacturer)
                    .ToList()
                    .Cast<IModelAutomaticWeighingConfiguration>()
                    .ToList();
            }
        }
    }
}
