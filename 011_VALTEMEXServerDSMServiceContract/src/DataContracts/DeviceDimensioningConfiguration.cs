/*
 * Dimensioner settings for one device: type, conveyor speed limit and unit, object size limits,
 * readability, tolerance and approval number.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class DeviceDimensioningConfiguration
    {
        [DataMember]
        public string ConveyorSpeedUnitOfMeasure { get; set; }

        [DataMember]
        public long DeviceId { get; set; }

        [DataMember]
        public string DimensionerType { get; set; }

        /// <summary>
        /// A nullable double, so a missing speed stays null, unlike the int MaxBeltSpeed of the
        /// weighing configuration.
        /// </summary>
        [DataMember]
        public double? MaxConveyorSpeed { get; set; }

        /// <summary>
        /// The size limits, readability and tolerance each embed a Dimension object, and a single
        /// UnitOfMeasure string sits beside them.
        /// </summary>
        [DataMember]
        public Dimension MaxObjectSize { get; set; }

        [DataMember]
        public Dimension MinObjectSize { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Dimension Readability { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }

        [DataMember]
        public Dimension Tolerance { get; set; }

        [DataMember]
        public string UnitOfMeasure { get; set; }

        [DataMember]
        public string ApprovalNumber { get; set; }
    }
}
