/*
 * Carries one weighing device's configuration as a WCF data contract: instrument and range
 * settings, up to four numbered Capacity, D and E slots, identifiers, and the service providers
 * linked to it. Only the first Capacity and D slots are non-nullable, so they always have a value
 * on the wire, while the later slots may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class DeviceWeighingConfiguration
    {
        /// <summary>
        /// Public fields marked DataMember are serialized just like the properties, under the field
        /// name.
        /// </summary>
        [DataMember]
        public string InstrumentType;

        /// <summary>
        /// A plain int, so an unset value arrives as 0; nothing in this type ties it to how many
        /// Capacity slots are non-null.
        /// </summary>
        [DataMember]
        public int Ranges;

        [DataMember]
        public decimal Capacity1
        {
            get;
            set;
        }

        [DataMember]
        public decimal? Capacity2
        {
            get;
            set;
        }

        [DataMember]
        public decimal? Capacity3
        {
            get;
            set;
        }

        [DataMember]
        public decimal? Capacity4
        {
            get;
            set;
        }

        [DataMember]
        public string CellId
        {
            get;
            set;
        }

        [DataMember]
        public string Class
        {
            get;
            set;
        }

        [DataMember]
        public decimal D1
        {
            get;
            set;
        }

        [DataMember]
        public decimal? D2
        {
            get;
            set;
        }

        [DataMember]
        public decimal? D3
        {
            get;
            set;
        }

        [DataMember]
        public decimal? D4
        {
            get;
            set;
        }

        [DataMember]
        public decimal? E1
        {
            get;
            set;
        }

        [DataMember]
        public decimal? E2
        {
            get;
            set;
        }

        [DataMember]
        public decimal? E3
        {
            get;
            set;
        }

        [DataMember]
        public decimal? E4
        {
            get;
            set;
        }

        [DataMember]
        public long DeviceServerId
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string RangeType
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }

        [DataMember]
        public long? ServerId
        {
            get;
            set;
        }

        /// <summary>
        /// May be null as well as empty, so readers should check both.
        /// </summary>
        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders
        {
            get;
            set;
        }

        [DataMember]
        public string UnitOfMeasure
        {
            get;
            set;
        }
    }
}
