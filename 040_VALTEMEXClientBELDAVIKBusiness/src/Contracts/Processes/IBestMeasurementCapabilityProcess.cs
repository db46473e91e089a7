/*
 * Best measurement capability operations: list all, get by id, find one by service provider and
 * equipment class, upsert from a download tuple, and delete.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using System;
using VALTEMEX.Business.Core;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(BestMeasurementCapabilityProcessContracts))]
    public interface IBestMeasurementCapabilityProcess
    {
        IList<IBestMeasurementCapability> GetAllBestMeasurementCapabilitys();

        IBestMeasurementCapability GetBestMeasurementCapability(Identifier<IBestMeasurementCapability> id);

        /// <summary>
        /// The provider comes first as a string, followed by a typed IEquipmentClass identifier.
        /// </summary>
        IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(string service_provider,
                                                                                               Identifier
                                                                                                   <IEquipmentClass>
                                                                                                   equipmentclass_id);

        /// <summary>
        /// The tuple holds two strings followed by two decimals.
        /// </summary>
        long AddUpdateBestMeasurementCapabilityDownload(Tuple<string, string, decimal, decimal> download);

        /// <summary>
        /// Deletes by service provider and weight class strings, while the lookup above takes an
        /// equipment class identifier instead.
        /// </summary>
        void DeleteBestMeasurementCapability(string serviceprovider, string weightclass);
    }
}
