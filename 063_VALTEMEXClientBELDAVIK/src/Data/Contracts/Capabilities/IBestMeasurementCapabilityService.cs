/*
 * Declares internal best-measurement-capability storage keyed by service provider and class. It
 * offers list, per-provider list, lookup, download add/update and delete members.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IBestMeasurementCapabilityService
    {
        IList<IBestMeasurementCapability> GetAllBestMeasurementCapabilitys();

        IBestMeasurementCapability GetBestMeasurementCapability(Identifier<IBestMeasurementCapability> id);

        /// <summary>
        /// The lookup pairs a service provider string with an equipment class identifier, while the
        /// delete takes a weight class string instead.
        /// </summary>
        IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(string serviceprovider, Identifier<IEquipmentClass> equipmentclass_id);

        /// <summary>
        /// The download tuple is (string, string, decimal, decimal) and the call returns a long.
        /// </summary>
        long AddUpdateBestMeasurementCapabilityDownload(Tuple<string, string, decimal, decimal> download);

        void DeleteBestMeasurementCapability(string serviceprovider, string weightclass);

        IList<IBestMeasurementCapability> GetBestMeasurementCapabilitiesByServiceProvider(string serviceProviderNumber);
    }
}
