/*
 * Stores and retrieves model weighing configurations and their six kinds of measurement rows:
 * eccentricity, sensitivity, repeatability, temperature, linearity and temperature tolerance.
 * Every method opens its own context from the data access component and disposes it before
 * returning. No session state is kept between calls. Reads run their query while the context is
 * still open, so callers get lists that are already filled. Deletion removes the measurement rows
 * through the injected per-kind services before it removes the configuration row. Bulk loading
 * finishes by recording a data-update tracking entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ModelWeighingConfigurationService : IModelWeighingConfigurationService
    {
        private readonly IDataAccessComponent _dac;
        /// <summary>
        /// Only DeleteModelWeighingConfiguration uses the six measurement services, and only the
        /// bulk load uses the tracking service.
        /// </summary>
        private IEccentricityService _eccentricityService;
        private ILinearityService _linearityService;
        private IRepeatabilityService _repeatabilityService;
        private ISensitivityService _sensitivityService;
        private ITemperatureService _temperatureService;
        private ITemperatureToleranceService _temperatureToleranceService;
        private IDataUpdateTrackingService _dataUpdateTrackingService;

        public ModelWeighingConfigurationService(IDataAccessComponent dac, IEccentricityService eccentricityService, ILinearityService linearityService, IRepeatabilityService repeatabilityService, ISensitivityService sensitivityService, ITemperatureService temperatureService, ITemperatureToleranceService temperatureToleranceService, IDataUpdateTrackingService dataUpdateTrackingService)
        {
            _dac = dac;
            _eccentricityService = eccentricityService;
            _linearityService = linearityService;
            _repeatabilityService = repeatabilityService;
            _sensitivityService = sensitivityService;
            _temperatureService = temperatureService;
            _temperatureToleranceService = temperatureToleranceService;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        /// <summary>
        /// Each file path is paired with its table name, and the script that
        /// Utility.GetBulkLoadScript builds is run on one shared context. The configuration table
        /// is loaded first, then the six measurement tables.
        /// </summary>
        public void BulkLoadModelWeighingConfigurationsFromFile(string configurationPath, string eccentricityPath, 
                                                                string sensitivityPath, string repeatabilityPath, 
                                                                string temperaturePath, string linearityPath, 
                                                                string tempTolerancePath, int sequenceNumber)
        {
            using (var context = _dac.Open())
            {
                context.Execute(Utility.GetBulkLoadScript("ModelWeighingConfiguration", configurationPath), null, false);
                context.Execute(Utility.GetBulkLoadScript("Eccentricity", eccentricityPath), null, false);
                context.Execute(Utility.GetBulkLoadScript("Sensitivity", sensitivityPath), null, false);
                context.Execute(Utility.GetBulkLoadScript("Repeatability", repeatabilityPath), null, false);
                context.Execute(Utility.GetBulkLoadScript("Temperature", temperaturePath), null, false);
                context.Execute(Utility.GetBulkLoadScript("Linearity", linearityPath), null, false);
                context.Execute(Utility.GetBulkLoadScript("TemperatureTolerance", tempTolerancePath), null, false);

                // This line runs only after all seven scripts. If a script throws, no tracking
                // entry is saved. The entry marks the "ModelWeighingConfiguration" data type as
                // bulk loaded under the caller's sequence number.
                _dataUpdateTrackingService.SaveDataUpdateTracking(new DataUpdateTracking() { BulkLoaded = true, DataType = "ModelWeighingConfiguration", Disabled = false, SequenceNumber = sequenceNumber });
            }
        }

        /// <summary>
        /// Returns null when no configuration has the requested id.
        /// </summary>
        public IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration)
        {
            using (var context = _dac.Open())
            {
                return context.Query<ModelWeighingConfiguration>().Where(c => c.Id == modelWeighingConfiguration.Id).FirstOrDefault();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model)
        {
            using (var context = _dac.Open())
            {
                // The first ToList runs the query before the context is disposed. Cast then turns
                // the entities into the interface list. No match gives an empty list.
                return context.Query<ModelWeighingConfiguration>().Where(c => c.Model.Id == model.Id)
                    .ToList()
                    .Cast<IModelWeighingConfiguration>()
                    .ToList();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot()
        {
            using (var context = _dac.Open())
            {
                // The inner join on configuration id keeps only configurations that have at least
                // one linearity row and at least one eccentricity row. Distinct collapses repeats:
                // a configuration with 2 linearity and 3 eccentricity rows yields 6 joined pairs
                // but one result.
                return context.Query<Linearity>()
                    .Join(context.Query<Eccentricity>(), l => l.Configuration.Id, e => e.Configuration.Id, (l, e) => l.Configuration).Distinct().ToList();
            }
        }

        /// <summary>
        /// The argument must have a non-null Model, because its Id is read for the lookup. It must
        /// also be a concrete ModelWeighingConfiguration, or the cast before Save throws.
        /// </summary>
        public IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration)
        {
            using (var context = _dac.Open())
            {
                // Configurations are matched by model and name, so a model keeps at most one
                // stored configuration of each name.
                var storedConfig = context.Query<ModelWeighingConfiguration>().Where(m => m.Model.Id == modelWeighingConfiguration.Model.Id && m.Name == modelWeighingConfiguration.Name).FirstOrDefault();

                if (storedConfig != null)
                {
                    // Reusing the stored id makes the save below update that row instead of
                    // inserting a second one with the same name for the same model.
                    modelWeighingConfiguration.EntityId.Id = storedConfig.EntityId.Id;
                }

                // Save returns the row's id, and it is written back here. After an insert, the
                // returned object therefore carries its new id.
                modelWeighingConfiguration.EntityId.Id = ((ModelWeighingConfiguration)modelWeighingConfiguration).Save(context);

                return modelWeighingConfiguration;
            }
        }

        /// <summary>
        /// Measurement rows are removed before the configuration row that they reference. Each
        /// matching row is handed to its own service's delete method.
        /// </summary>
        public void DeleteModelWeighingConfiguration(IModelWeighingConfiguration configuration)
        {
            using (var context = _dac.Open())
            {
                context.Query<Eccentricity>().Where(x => x.Configuration == configuration).ForEach(x => _eccentricityService.DeleteEccentricity(x));
                context.Query<Linearity>().Where(x => x.Configuration == configuration).ForEach(x => _linearityService.DeleteLinearity(x));
                context.Query<Repeatability>().Where(x => x.Configuration == configuration).ForEach(x => _repeatabilityService.DeleteRepeatability(x));
                context.Query<Sensitivity>().Where(x => x.Configuration == configuration).ForEach(x => _sensitivityService.DeleteSensitivity(x));
                context.Query<Temperature>().Where(x => x.Configuration == configuration).ForEach(x => _temperatureService.DeleteTemperature(x));
                context.Query<TemperatureTolerance>().Where(x => x.Configuration == configuration).ForEach(x => _temperatureToleranceService.DeleteTemperatureTolerance(x));
                // The configuration is read again by id on this context, and that copy is deleted,
                // not the caller's object.
                context.Delete(context.Read<ModelWeighingConfiguration>(configuration.EntityId.Id));
            }
        }

        /// <summary>
        /// Every contract property is passed as a named parameter with an explicit NHibernate type.
        /// The names, including the lower-case d1 to d4 and e1 to e4, have to match those expected
        /// by the "AddUpdateModelWeighingConfigurationDownload" command.
        /// </summary>
        public long AddUpdateModelWeighingConfigurationDownload(ModelWeighingConfigurationContract modelWeighingConfigurationDownload)
        {
            using (var context = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    context.GetParameter("ServerId", modelWeighingConfigurationDownload.ServerId, NHibernateUtil.Int64),
                    context.GetParameter("ModelServerId", modelWeighingConfigurationDownload.ModelServerId, NHibernateUtil.Int64),
                    context.GetParameter("Name", modelWeighingConfigurationDownload.Name, NHibernateUtil.String),
                    context.GetParameter("Capacity1", modelWeighingConfigurationDownload.Capacity1, NHibernateUtil.Decimal),
                    context.GetParameter("Capacity2", modelWeighingConfigurationDownload.Capacity2, NHibernateUtil.Decimal),
                    context.GetParameter("Capacity3", modelWeighingConfigurationDownload.Capacity3, NHibernateUtil.Decimal),
                    context.GetParameter("Capacity4", modelWeighingConfigurationDownload.Capacity4, NHibernateUtil.Decimal),
                    context.GetParameter("d1", modelWeighingConfigurationDownload.D1, NHibernateUtil.Decimal),
                    context.GetParameter("d2", modelWeighingConfigurationDownload.D2, NHibernateUtil.Decimal),
                    context.GetParameter("d3", modelWeighingConfigurationDownload.D3, NHibernateUtil.Decimal),
                    context.GetParameter("d4", modelWeighingConfigurationDownload.D4, NHibernateUtil.Decimal),
					context.GetParameter("e1", modelWeighingConfigurationDownload.E1, NHibernateUtil.Decimal),
                    context.GetParameter("e2", modelWeighingConfigurationDownload.E2, NHibernateUtil.Decimal),
                    context.GetParameter("e3", modelWeighingConfigurationDownload.E3, NHibernateUtil.Decimal),
                    context.GetParameter("e4", modelWeighingConfigurationDownload.E4, NHibernateUtil.Decimal),
					context.GetParameter("RangeType", modelWeighingConfigurationDownload.RangeType, NHibernateUtil.String),
                    context.GetParameter("Class", modelWeighingConfigurationDownload.Class, NHibernateUtil.String),
					context.GetParameter("UnitOfMeasure", modelWeighingConfigurationDownload.UnitOfMeasure, NHibernateUtil.String),
					context.GetParameter("InstrumentType", modelWeighingConfigurationDownload.InstrumentType, NHibernateUtil.String),
					context.GetParameter("Ranges", modelWeighingConfigurationDownload.Ranges, NHibernateUtil.Int32),
                    context.GetParameter("CustomConfiguration", modelWeighingConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean),
                    context.GetParameter("WeighingPanTechnology", modelWeighingConfigurationDownload.WeighingPanTechnology, NHibernateUtil.Int32)
                };

                // The command's single scalar result is returned as a long.
                return context.ExecuteScalar<long>("AddUpdateModelWeighingConfigurationDownload", parameters, true);
            }
        }

        /// <summary>
        /// Gets the configurations of the models with the given name made by the given manufacturer.
        /// </summary>
        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            using (var context = _dac.Open())
            {
                // Both names are matched exactly through the Model and Manufacturer navigations.
                // No match gives an empty list.
                return context.Query<ModelWeighingConfiguration>()
                    .Where(c => c.Model.Name == modelName && c.Model.Manufacturer.Name == manufacturer)
                    .ToList()
                    .Cast<IModelWeighingConfiguration>()
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the configurations with the given name of the models with the given name made by
        /// the given manufacturer.
        /// </summary>
        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName, string configuraitonName, string manufacturer)
        {
            using (var context = _dac.Open())
            {
                // All three names must match exactly. Because the save method keys configurations
                // by model and name, this normally yields at most one entry per matching model.
                return context.Query<ModelWeighingConfiguration>()
                    .Where(c => c.Model.Name == modelName && c.Name == configuraitonName && c.Model.Manufacturer.Name == manufacturer)
                    .ToList()
                    .Cast<IModelWeighingConfiguration>()
                    .ToList();
            }
        }
    }
}
