/*
 * Reads model barcode configurations and stores downloaded ones. The two readers query or load
 * ModelBarcodeConfiguration entities, and the download method maps a
 * ModelBarcodeConfigurationContract onto named parameters for a database routine and returns its
 * long result. Each call uses its own session.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Util;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ModelBarcodeConfigurationService : IModelBarcodeConfigurationService
    {
        private readonly IDataAccessComponent _dac;

        public ModelBarcodeConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations()
        {
            using (var access = _dac.Open())
            {
                // The entity list is cast element by element to the interface, because a List of
                // the concrete type cannot be returned as an IList of the interface.
                return access.Query<ModelBarcodeConfiguration>().Select(m => m).ToList().Cast<IModelBarcodeConfiguration>().ToList();
            }
        }

        public IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id)
        {
            using (var access = _dac.Open())
            {
                // Loads by the numeric value inside the identifier; what happens for an unknown id
                // is left to Read.
                return access.Read<ModelBarcodeConfiguration>(id.Id);
            }
        }

        public long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration)
        {
            using (var access = _dac.Open())
            {
                // Four of the five values carry an explicit NHibernate type; BarcodeInstrumentType
                // is the only one passed without one.
                var parameters = new List<IParameter>
                                 {
                                     access.GetParameter("ServerId", configurration.ServerId, NHibernateUtil.Int64),
                                     access.GetParameter("ModelServerId", configurration.ModelServerId, NHibernateUtil.Int64),
                                     access.GetParameter("Name", configurration.Name, NHibernateUtil.String),
                                     access.GetParameter("BarcodeInstrumentType", configurration.BarcodeInstrumentType),
                                     access.GetParameter("CustomConfiguration", configurration.CustomConfiguration, NHibernateUtil.Boolean)
                                 };

                return access.ExecuteScalar<long>("AddUpdateModelBarcodeConfigurationDownload", parameters);
            }
        }
    }
}
