using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Configuration of Dimensioning device
    /// </summary>
    [DataContract]
    public class DeviceDimensioningConfiguration
    {
        /// <summary>
        /// Creates an empty DeviceDimensioningConfiguration object
        /// </summary>
        public DeviceDimensioningConfiguration()
        {
        }
        /// <summary>
        /// Creates a DeviceDimensioningConfiguration object from an IDeviceDimensioningConfiguration object
        /// </summary>
        /// <param name="configuration">DSM dimensioning controller configuration</param>
        public DeviceDimensioningConfiguration(IDeviceDimensioningConfiguration configuration)
        {
            // The configuration and its UnitOfMeasure must be non-null, since UnitOfMeasure.Name
            // is read without a check, while ConveyorSpeedUnitOfMeasure may be null.
            ServerId = configuration.ServerId;
            DeviceId = configuration.DeviceId;
            // Each dimension is copied field by field into a new service data contract, and a null
            // source stays null.
            Tolerance = configuration.Tolerance != null ? new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension() { Height = configuration.Tolerance.Height, Width = configuration.Tolerance.Width, Length = configuration.Tolerance.Length } : null;
            // The minimum and maximum sizes are copied separately, with nothing here checking that
            // minimum does not exceed maximum.
            MinObjectSize = configuration.MinObjectSize != null ? new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension() { Height = configuration.MinObjectSize.Height, Width = configuration.MinObjectSize.Width, Length = configuration.MinObjectSize.Length } : null;
            MaxObjectSize = configuration.MaxObjectSize != null ? new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension() { Height = configuration.MaxObjectSize.Height, Width = configuration.MaxObjectSize.Width, Length = configuration.MaxObjectSize.Length } : null;
            Readability = configuration.Readability != null ? new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension() { Height = configuration.Readability.Height, Width = configuration.Readability.Width, Length = configuration.Readability.Length } : null;
            MaxConveyorSpeed = configuration.MaxConveyorSpeed;
            ConveyorSpeedUnitOfMeasure = configuration.ConveyorSpeedUnitOfMeasure?.Name;
            UnitOfMeasure = configuration.UnitOfMeasure.Name;
            Type = configuration.Type;
        }

        /// <summary>
        /// Gets or sets the unit of measure defined by the configuration 
        /// </summary>
        /// <example>cm</example>
        [DataMember]
        public String ConveyorSpeedUnitOfMeasure { get; set; }

        /// <summary>
        /// Gets or sets the device id this configuration is for
        /// </summary>
        /// <example>1</example>
        [DataMember]
        public Int64 DeviceId { get; set; }

        /// <summary>
        /// Gets max allowable conveyor speed
        /// </summary>
        /// <example>125</example>
        [DataMember]
        public Double? MaxConveyorSpeed { get; set; }

        /// <summary>
        /// Gets max object size
        /// </summary>
        /// <example>23.4,56.2,100.44</example>
        [DataMember]
        public VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension MaxObjectSize { get; set; }

        /// <summary>
        /// Gets min object size
        /// </summary>
        /// <example>8.4,3.2,4.5</example>
        [DataMember]
        public VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension MinObjectSize { get; set; }

        /// <summary>
        /// Gets readability of device
        /// </summary>
        /// <example>0.1,0.2,0.1</example>
        [DataMember]
        public VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension Readability { get; set; }

        /// <summary>
        /// Gets or sets the server generated id of the device configuration
        /// </summary>
        /// <example>1</example>
        [DataMember]
        public Int64? ServerId { get; set; }

        /// <summary>
        /// Gets device tolerance
        /// </summary>
        /// <example>0.01,0.02,0.1</example>
        [DataMember]
        public VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Dimension Tolerance { get; set; }

        /// <summary>
        /// Gets type of device 
        /// </summary>
        /// <example>2D/3D</example>
        [DataMember]
        public String Type { get; set; }

        /// <summary>
        /// Gets the unit of measure defined by the configuration 
        /// </summary>
        /// <example>cm</example>
        [DataMember]
        public String UnitOfMeasure { get; set; }
    }
}
