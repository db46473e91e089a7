/*
 * Holds a technician's stock of one part at a plant and storage location. It maps to the OData
 * entity set TechnicianStockSet through its base class and attributes, and is sent to clients as a
 * data contract. Plant, StorageLocation and UnrestrictedQty have no [DataMember], so they are not
 * part of the data contract. Clients get Quantity instead, derived from UnrestrictedQty and
 * ReservedQty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using ODataIntegration;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [ODataEntityType("TechnicianStockSet")]
    [DataContract]
    [DebuggerDisplay("{Display,nq}")]
    public class SparePartInLocation : BaseODataEntity
    {
        public SparePartInLocation()
        {
            // Starts with an empty list so Display can read SerialNumbers.Count on a new instance.
            SerialNumbers = new List<SparePartSerialNumber>();
        }

        public string Plant { get; set; }

        public string StorageLocation { get; set; }

        /// <summary>
        /// Maps to the OData property MaterialNumber rather than PartNumber.
        /// </summary>
        [DataMember]
        [ODataProperty("MaterialNumber")]
        public virtual string PartNumber { get; set; }

        /// <summary>
        ///     Gets or sets quantity of the part returned from the techboard.
        /// </summary>
        public decimal UnrestrictedQty { get; set; }

        [DataMember]
        public virtual decimal ReservedQty { get; set; }

        /// <summary>
        ///     Gets calculated quantity, or the quantity received when deserialized.
        /// </summary>
        [ODataIgnore]
        [DataMember]
        public virtual decimal Quantity
        {
            get
            {
                // Returns the stored value once one is set, otherwise unrestricted minus reserved,
                // e.g. 10 - 3 = 7. A stored 0 still wins over the computed value.
                return this.quantity ?? this.UnrestrictedQty - this.ReservedQty;
            }

            // Private, so only this class or DataContractSerializer, which can use private setters
            // on data members, stores a value.
            private set
            {
                this.quantity = value;
            }
        }

        private decimal? quantity;

        [DataMember]
        public virtual string BaseUoM { get; set; }

        [DataMember]
        public virtual bool IsRecommendedCarry { get; set; }

        [DataMember]
        public virtual List<SparePartSerialNumber> SerialNumbers { get; set; }

        [DataMember]
        public virtual long SequenceNumber { get; set; }

        [ODataIgnore]
        public string Display
        {
            get
            {
                // Yields text like PartNumber: 'A1'; SerialNumbers: #'2' for the debugger display.
                return string.Format("{0}: '{1}'; {2}: #'{3}'", "PartNumber", this.PartNumber, "SerialNumbers", SerialNumbers.Count);
            }
        }
    }
}
