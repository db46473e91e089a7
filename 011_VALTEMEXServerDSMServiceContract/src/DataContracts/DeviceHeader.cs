/*
 * A compact device row: device and customer ids, customer location number and name, serial and
 * asset numbers, model as plain text, and building, floor and room.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class DeviceHeader
    {
        [DataMember]
        public long DeviceId { get; set; }

        [DataMember]
        public int CustomerId { get; set; }

        [DataMember]
        public string CustomerLocationNumber { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string AssetNumber { get; set; }

        /// <summary>
        /// Model is a string here, whereas Device.Model embeds a full Model contract.
        /// </summary>
        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string Building { get; set; }

        [DataMember]
        public string Floor { get; set; }

        [DataMember]
        public string Room { get; set; }
    }
}
