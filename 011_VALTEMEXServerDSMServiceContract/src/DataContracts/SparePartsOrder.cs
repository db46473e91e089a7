/*
 * Describes a spare parts order: its assignment, customer name and address, order status, ship-to
 * and shipping-method codes, creation date, and the detail lines in SpareParts. Status, ship-to
 * and shipping method are sent as plain code strings rather than as objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class SparePartsOrder
    {
        [DataMember]
        public virtual string AssignmentNumber { get; set; }

        [DataMember]
        public virtual string AttentionTo { get; set; }

        [DataMember]
        public virtual DateTime CreatedDate { get; set; }

        [DataMember]
        public virtual string CustomerLocationNumber { get; set; }

        [DataMember]
        public virtual string CustomerName { get; set; }

        [DataMember]
        public virtual string OrderStatusCode { get; set; }

        [DataMember]
        public virtual string ShipPartsToCode { get; set; }

        [DataMember]
        public virtual string ShippingMethodCode { get; set; }

        /// <summary>
        /// Left null unless set; no constructor creates the list.
        /// </summary>
        [DataMember]
        public virtual IList<SparePartOrderDetail> SpareParts { get; set; }

        /// <summary>
        /// The customer address fields are flat strings, not a nested address object.
        /// </summary>
        [DataMember]
        public virtual string CustomerAddress { get; set; }

        [DataMember]
        public virtual string CustomerCity { get; set; }

        [DataMember]
        public virtual string CustomerState { get; set; }

        [DataMember]
        public virtual string CustomerPostalCode { get; set; }

        [DataMember]
        public virtual string CustomerCountry { get; set; }

    }
}
