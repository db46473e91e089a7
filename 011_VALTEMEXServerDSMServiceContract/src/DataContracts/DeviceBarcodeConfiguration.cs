/*
 * Barcode instrument type for one device, keyed by DeviceId, with a sequence number, a nullable
 * server id and the service provider list, which has no initializer and may be null.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class DeviceBarcodeConfiguration
    {
        [DataMember]
        public string BarcodeInstrumentType { get; set; }

        [DataMember]
        public long DeviceId { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }
    }
}
