/*
 * Reads, upserts and deletes best measurement capability records, keyed by a service provider and
 * a weight class. Each method opens its own session from _dac in a using block and turns query
 * results into lists or single entities before that session is disposed. Lookups match on the
 * service provider string together with the weight class. The weight class is compared by
 * identifier when reading and by name when deleting. Downloads, which carry a coefficient and a
 * maximum, go through a named scalar command.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class BestMeasurementCapabilityService : IBestMeasurementCapabilityService
    {
        #region Constructor

        private readonly IDataAccessComponent _dac;

        public BestMeasurementCapabilityService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion Constructor

        #region Public

        /// <summary>
        /// Gets the best measurement capabilities.
        /// </summary>
        public IList<IBestMeasurementCapability> GetAllBestMeasurementCapabilitys()
        {
            using (var da = _dac.Open())
            {
                // Select(m => m) is an identity projection. ToList runs the query before the
                // session closes, and Cast plus ToList then retype the list to the interface.
                return da.Query<BestMeasurementCapability>().Select(m => m).ToList().Cast<IBestMeasurementCapability>().ToList();
            }
        }

        /// <summary>
        /// Gets the best measurement capability by id.
        /// </summary>
        /// <param name="id">The id.</param>
        public IBestMeasurementCapability GetBestMeasurementCapability(Identifier<IBestMeasurementCapability> id)
        {
            using (var da = _dac.Open())
            {
                return da.Read<BestMeasurementCapability>(id.Id);
            }
        }

        public IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(string service_provider, Identifier<IEquipmentClass> equipmentclass_id)
        {
            using (var da = _dac.Open())
            {
                // FirstOrDefault returns null when the provider has no capability for this class,
                // and it takes the first row if there are several.
                return da.Query<BestMeasurementCapability>().Where(m => m.WeightClass.EntityId == equipmentclass_id && m.ServiceProvider == service_provider).FirstOrDefault();
            }
        }

        /// <summary>
        /// Add or update a best measurement capability downloaded from server
        /// </summary>
        /// <param name="download">The download.</param>
        public long AddUpdateBestMeasurementCapabilityDownload(System.Tuple<string, string, decimal, decimal> download)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("ServiceProvider", download.Item1),                                
                                da.GetParameter("EquipmentClass", download.Item2),
                                da.GetParameter("Coefficient", download.Item3),
                                da.GetParameter("Maximum", download.Item4)
                            };
                // Item1 is the service provider, Item2 is the equipment class as a string, Item3
                // is the coefficient and Item4 is the maximum, each sent under those parameter
                // names.
                return da.ExecuteScalar<long>("AddUpdateBestMeasurementCapabilityDownload", parms, true);
            }
        }

        /// <summary>
        /// Deletes a best measurement capability with the given service provider and weight class
        /// </summary>
        public void DeleteBestMeasurementCapability(string serviceprovider, string weightclass)
        {
            using (var da = _dac.Open())
            {
                // Here the weight class is matched by Name rather than by identifier.
                // SingleOrDefault throws if more than one row matches the pair, and no match
                // deletes nothing.
                var bmc = da.Query<BestMeasurementCapability>().Where(m => m.ServiceProvider == serviceprovider && m.WeightClass.Name == weightclass).SingleOrDefault();
                if (bmc != null)
                    da.Delete(bmc);
            }
        }

        public IList<IBestMeasurementCapability> GetBestMeasurementCapabilitiesByServiceProvider(string serviceProviderNumber)
        {
            using (var da = _dac.Open())
            {
                // An unknown provider yields an empty list rather than null.
                return da.Query<BestMeasurementCapability>().Where(m => m.ServiceProvider == serviceProviderNumber).ToList().Cast<IBestMeasurementCapability>().ToList();
            }
        }
        #endregion Public
    }
}
