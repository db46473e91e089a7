/*
 * Configuration of one automatic weighing setup on a device, referenced by DeviceId, with lane and
 * conveyor counts, unit-of-measure codes, maximum belt speed and change date.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class DeviceAutomaticWeighingConfiguration
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public long DeviceId { get; set; }

        [DataMember]
        public string AutomaticWeighingType { get; set; }

        /// <summary>
        /// The counts and MaxBeltSpeed are non-nullable ints, so an absent element yields zero
        /// rather than null.
        /// </summary>
        [DataMember]
        public int NumberOfLanes { get; set; }

        [DataMember]
        public int WeighingConveyorsPerLanes { get; set; }

        [DataMember]
        public string ClassUnitOfMeasure { get; set; }

        [DataMember]
        public string MassUnitOfMeasure { get; set; }

        [DataMember]
        public string SpeedLengthUnitOfMeasure { get; set; }

        [DataMember]
        public string SpeedTimeUnitOfMeasure { get; set; }

        [DataMember]
        public string LengthUnitOfMeasure { get; set; }

        [DataMember]
        public int MaxBeltSpeed { get; set; }

        [DataMember]
        public DateTime? ChangeDate { get; set; }

        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }

        /// <summary>
        /// Nested configurations are carried as one XML string. This contract does not parse it,
        /// leaving that to whoever reads the value.
        /// </summary>
        [DataMember]
        public string ChildConfigurationsXml { get; set; }
    }
}
