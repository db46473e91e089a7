/*
 * Describes a connected device by hash code, serial number, manufacturer, model and unit of
 * measure. It is serialized under a fixed data-contract name and namespace, so both ends of the
 * WCF link agree on its form.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [System.Serializable]
    [DataContract(Name = "ConnectedDeviceObject", Namespace = "http://schemas.datacontract.org/2004/07/PRIRONOR.Lars3.DirectConnect.v1")]
    public class ConnectedDeviceObject : IDeviceHashCode
    {
        [DataMember]
        public string DeviceHashcode { get; init; }
        [DataMember]
        public string SerialNumber { get; init; }
        [DataMember]
        public string Manufacturer { get; init; }
        [DataMember]
        public string ModelName { get; init; }
        [DataMember]
        public string UnitOfMeasure { get; init; }

        /// <summary>
        /// Gives a one-line summary of the device; null properties print as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"Hash: {DeviceHashcode}, Serial: {SerialNumber}, Model: {ModelName}, UoM: {UnitOfMeasure}, Manufacturer: {Manufacturer}";
        }
    }
}
