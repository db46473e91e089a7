using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Configuration of Device Barcode
    /// </summary>
    [DataContract]
    public class DeviceBarcodeConfiguration
    {
        /// <summary>
        /// Creates an empty DeviceBarcodeConfiguration object
        /// </summary>
        public DeviceBarcodeConfiguration()
        {

        }
        /// <summary>
        /// Creates a DeviceBarcodeConfiguration object from an IDeviceBarcodeConfiguration object
        /// </summary>
        /// <param name="configuration">DSM barcode configuration settings</param>
        public DeviceBarcodeConfiguration(IDeviceBarcodeConfiguration configuration)
        {
            // The configuration, its instrument type and its device must all be non-null; this
            // constructor checks none of them and dereferences each directly.
            BarcodeInstrumentType = configuration.BarcodeInstrumentType.BarcodeInstrumentTypeCode;
            // Only the numeric id of the device entity is carried over, so the service model holds
            // no reference back to the business device.
            DeviceId = configuration.Device.EntityId.Id;
            ServerId = configuration.ServerId;
        }

        /// <summary>
        /// Gets or sets the server generated id of the device configuration
        /// </summary>
        [DataMember]
        public long? ServerId { get; set; }

        /// <summary>
        /// Gets or sets the Device Id
        /// </summary>
        [DataMember]
        public long DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the Barcode Instrument Type Code
        /// </summary>
        /// <example>LINEAR</example>
        [DataMember]
        public String BarcodeInstrumentType { get; set; }
    }
}
