/*
 * Reads and writes model barcode configurations through the injected data access component,
 * opening a fresh scope for each call and disposing it before returning. Reads use LINQ queries or
 * a read by id on the concrete ModelBarcodeConfiguration entity and hand the results back as
 * IModelBarcodeConfiguration. The download path does not use entities: it sends the contract's
 * fields as typed parameters to a named database command and returns that command's long result.
 * Nothing is kept between calls except the component itself.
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

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ModelBarcodeConfigurationService: IModelBarcodeConfigurationService
    {
        /// <summary>
        /// Source of data access scopes; no session or entity is held between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ModelBarcodeConfigurationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations()
        {
            using (var dataAccess = _dac.Open())
            {
                var modelBarcodeConfigurationQueryable = dataAccess.Query<ModelBarcodeConfiguration>().Select(m => m);
                // ToList runs the query while the scope is still open, and the Cast to the
                // interface then works over the loaded entities in memory, so the returned list
                // does not depend on the disposed scope.
                return modelBarcodeConfigurationQueryable.ToList().Cast<IModelBarcodeConfiguration>().ToList();
            }
        }

        public IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Read<ModelBarcodeConfiguration>(id.Id);
            }
        }

        public long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration)
        {
            using (var dataAccess = _dac.Open())
            {
                // BarcodeInstrumentType is the only parameter passed without an NHibernate type
                // argument, so it goes through the other GetParameter overload.
                var parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("ServerId", configurration.ServerId, NHibernateUtil.Int64),
                    dataAccess.GetParameter("ModelServerId", configurration.ModelServerId, NHibernateUtil.Int64),
                    dataAccess.GetParameter("Name", configurration.Name, NHibernateUtil.String),
                    dataAccess.GetParameter("BarcodeInstrumentType", configurration.BarcodeInstrumentType),
                    dataAccess.GetParameter("CustomConfiguration", configurration.CustomConfiguration, NHibernateUtil.Boolean)
                };
                // The command's single result comes back converted to long, and the contract is
                // not updated with it.
                return dataAccess.ExecuteScalar<long>("AddUpdateModelBarcodeConfigurationDownload", parameters);
            }
        }

        /// <summary>
        /// Gets the configurations of the models with the given name made by the given manufacturer.
        /// </summary>
        public IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            using (var context = _dac.Open())
            {
                // Both filters are exact equality, so a configuration matches only when its
                // model's name and that model's manufacturer's name both equal the arguments; the
                // query runs at the first ToList, inside the open scope.
                return context.Query<ModelBarcodeConfiguration>()
                    .Where(c => c.Model.Name == modelName && c.Model.Manufacturer.Name == manufacturer)
                    .ToList()
                    .Cast<IModelBarcodeConfiguration>()
                    .ToList();
            }
        }
    }
}
