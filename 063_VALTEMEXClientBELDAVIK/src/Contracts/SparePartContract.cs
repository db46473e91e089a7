using System.Runtime.Serialization;


namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    /// <summary>
    /// Only the parameterless constructor exists. It sets QuantityTaken to 0 instead of null, so a
    /// new part starts as taken zero times.
    /// </summary>
    [DataContract]
    public class SparePartContract
    {
        public SparePartContract()
        {
            QuantityTaken = 0;
        }

        #region Public Properties

        public virtual long SparePartID { get; set; }

        public virtual string PartNumber { get; set; }

        public virtual string Description { get; set; }

        public virtual string UoM { get; set; }

        /// <summary>
        /// Nullable flags mean the value was not supplied. They are distinct from false.
        /// </summary>
        public virtual bool? RecommendedCarry { get; set; }

        public virtual int? Quantity { get; set; }

        public virtual int? QuantityTaken { get; set; }

        public virtual bool IsCancelled { get; set; }

        public virtual bool? IsSerialized { get; set; }

        public virtual bool IsNLag { get; set; }

        #endregion
    }
}
