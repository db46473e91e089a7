/*
 * Operations on best measurement capabilities keyed by service provider and class. Callers can
 * list them, get one by id or by provider and equipment class, add or update from a download
 * tuple, and delete.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IBestMeasurementCapabilityProcess
    {
        #region BestMeasurementCapability...

        IList<IBestMeasurementCapability> GetAllBestMeasurementCapabilitys();

        IBestMeasurementCapability GetBestMeasurementCapability(Identifier<IBestMeasurementCapability> id);

        /// <summary>
        /// Looks up by an equipment class id, while DeleteBestMeasurementCapability takes a weight
        /// class string.
        /// </summary>
        IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(
            string service_provider, Identifier<IEquipmentClass> equipmentclass_id);

        long AddUpdateBestMeasurementCapabilityDownload(Tuple<string, string, decimal,
            decimal> download);

        void DeleteBestMeasurementCapability(string serviceprovider, string weightclass);

        #endregion BestMeasurementCapability...
    }
}
