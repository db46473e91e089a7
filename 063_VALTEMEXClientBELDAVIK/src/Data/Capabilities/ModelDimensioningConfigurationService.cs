/*
 * Maintains the dimensioning configuration of models: saving one per model, reading them back,
 * storing downloaded configurations and deleting them. AddUpdateModelDimensioningConfiguration
 * looks up an existing row for the same model first and reuses its id before saving, so repeated
 * saves for a model target the row already there. The download path flattens a
 * ModelDimensioningConfigurationContract into twenty named parameters for a database routine and
 * returns its long result. Each method opens and disposes its own session.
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
    internal class ModelDimensioningConfigurationService : IModelDimensioningConfigurationService
    {
        private readonly IDataAccessComponent _dac;

        public ModelDimensioningConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// The argument must be a ModelDimensioningConfiguration instance, since it is cast to call
        /// Save; the same object is returned with its EntityId updated.
        /// </summary>
        public IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(IModelDimensioningConfiguration modelDimensioningConfiguration)
        {
            using (var access = _dac.Open())
            {
                // Matching is by model id only; if several rows exist for the model, the first one
                // returned supplies the id.
                var old = access.Query<ModelDimensioningConfiguration>().Where(m => m.Model.Id == modelDimensioningConfiguration.Model.Id).FirstOrDefault();
                if (old != null)
                {
                    // Copying the stored id onto the incoming entity makes Save act on that
                    // existing row instead of the id the caller supplied.
                    modelDimensioningConfiguration.EntityId.Id = old.EntityId.Id;
                }

                // The id is taken from Save's return value afterwards, so a configuration with no
                // earlier row for its model ends up with whatever id Save reports.
                modelDimensioningConfiguration.EntityId.Id = ((ModelDimensioningConfiguration)modelDimensioningConfiguration).Save(access);

                return modelDimensioningConfiguration;
            }
        }

        public IEnumerable<IModelDimensioningConfiguration> GetAllModelDimensioningConfiguration()
        {
            using (var access = _dac.Open())
            {
                // Materialised before the session is disposed on return.
                return access.Query<ModelDimensioningConfiguration>().Select(m => m).ToList();
            }
        }

        public IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId)
        {
            using (var access = _dac.Open())
            {
                // Returns null when no configuration has this id.
                return access.Query<ModelDimensioningConfiguration>().Where(c => c.Id == modelDimensioningConfigurationId).FirstOrDefault();
            }
        }

        public long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload)
        {
            using (var access = _dac.Open())
            {
                // Each three-part size (MaxObjectSize, MinObjectSize, Readability, Tolerance)
                // becomes three decimal parameters with Height, Width and Length suffixes; for
                // example Tolerance yields ToleranceHeight, ToleranceWidth and ToleranceLength,
                // the height value coming from the Heigth property. The units of measure and the
                // dimensioner type are passed as strings.
                var parameters = new List<IParameter>
                                 {
                                     access.GetParameter("ServerId", modelDimensioningConfigurationDownload.ServerId, NHibernateUtil.Int64),
                                     access.GetParameter("ModelServerId", modelDimensioningConfigurationDownload.ModelServerId, NHibernateUtil.Int64),
                                     access.GetParameter("Name", modelDimensioningConfigurationDownload.Name, NHibernateUtil.String),
                                     access.GetParameter("MaxConveyorSpeed", modelDimensioningConfigurationDownload.MaxConveyorSpeed, NHibernateUtil.Decimal),
                                     access.GetParameter("MaxObjectSizeHeight", modelDimensioningConfigurationDownload.MaxObjectSize.Heigth, NHibernateUtil.Decimal),
                                     access.GetParameter("MaxObjectSizeWidth", modelDimensioningConfigurationDownload.MaxObjectSize.Width, NHibernateUtil.Decimal),
                                     access.GetParameter("MaxObjectSizeLength", modelDimensioningConfigurationDownload.MaxObjectSize.Length, NHibernateUtil.Decimal),
                                     access.GetParameter("MinObjectSizeHeight", modelDimensioningConfigurationDownload.MinObjectSize.Heigth, NHibernateUtil.Decimal),
                                     access.GetParameter("MinObjectSizeWidth", modelDimensioningConfigurationDownload.MinObjectSize.Width, NHibernateUtil.Decimal),
                                     access.GetParameter("MinObjectSizeLength", modelDimensioningConfigurationDownload.MinObjectSize.Length, NHibernateUtil.Decimal),
                                     access.GetParameter("ReadabilityHeight", modelDimensioningConfigurationDownload.Readability.Heigth, NHibernateUtil.Decimal),
                                     access.GetParameter("ReadabilityWidth", modelDimensioningConfigurationDownload.Readability.Width, NHibernateUtil.Decimal),
                                     access.GetParameter("ReadabilityLength", modelDimensioningConfigurationDownload.Readability.Length, NHibernateUtil.Decimal),
                                     access.GetParameter("ToleranceHeight", modelDimensioningConfigurationDownload.Tolerance.Heigth, NHibernateUtil.Decimal),
                                     access.GetParameter("ToleranceWidth", modelDimensioningConfigurationDownload.Tolerance.Width, NHibernateUtil.Decimal),
                                     access.GetParameter("ToleranceLength", modelDimensioningConfigurationDownload.Tolerance.Length, NHibernateUtil.Decimal),
                                     access.GetParameter("ConveyorSpeedUnitOfMeasure", modelDimensioningConfigurationDownload.ConveyorSpeedUnitOfMeasure, NHibernateUtil.String),
                                     access.GetParameter("DimensionerType", modelDimensioningConfigurationDownload.DimensionerType, NHibernateUtil.String),
                                     access.GetParameter("LengthUnitOfMeasure", modelDimensioningConfigurationDownload.LengthUnitOfMeasure, NHibernateUtil.String),
                                     access.GetParameter("CustomConfiguration", modelDimensioningConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean)
                                 };

                // Returns the long scalar produced by the routine named after the method.
                return access.ExecuteScalar<long>("AddUpdateModelDimensioningConfigurationDownload", parameters);
            }
        }

        public void DeleteModelDimensioningConfiguration(IModelDimensioningConfiguration configuration)
        {
            using (var access = _dac.Open())
            {
                // The configuration is re-read by its id in this session and that loaded instance
                // is deleted, so the passed object itself is never attached to the session.
                access.Delete(access.Read<ModelDimensioningConfiguration>(configuration.EntityId.Id));
            }
        }
    }
}
