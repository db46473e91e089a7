/*
 * Carries one spare part as a data contract, with part number, description, unit, quantities and
 * status flags.
 */
using System.Runtime.Serialization;


namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    [DataContract]
    public class SparePartContract
    {
        /// <summary>
        /// QuantityTaken starts at 0 instead of null, so a new part reads as nothing taken, while
        /// Quantity stays null until set.
        /// </summary>
        public SparePartContract()
        {
            QuantityTaken = 0;
        }

        #region Public Properties

        [DataMember]
        public virtual long SparePartID { get; set; }

        [DataMember]
        public virtual string PartNumber { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string UoM { get; set; }

        [DataMember]
        public virtual bool? RecommendedCarry { get; set; }

        [DataMember]
        public virtual int? Quantity { get; set; }

        [DataMember]
        public virtual int? QuantityTaken { get; set; }

        /// <summary>
        /// Unlike IsSerialized, which may be null, this flag is non-nullable.
        /// </summary>
        [DataMember]
        public virtual bool IsCancelled { get; set; }

        [DataMember]
        public virtual bool? IsSerialized { get; set; }

        [DataMember]
        public virtual bool IsNLag { get; set; }

        #endregion
    }
}
