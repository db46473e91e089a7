namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using System.Collections.Generic;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePart : IEntity<ISparePart>, IValidate
    {
        string PartNumber { get; set; }
        string Description { get; set; }
        string UnitOfMeasure { get; set; }
        bool RecommendedCarry { get; set; }
        /// <summary>
        /// Nullable, so an absent quantity stays distinct from zero; QuantityTaken is read together
        /// with it.
        /// </summary>
        int? Quantity { get; set; }

        /// <summary>
        /// On Hand quantity is only populated when a search has been done, get a list of parts, should only used in conjunction with Quantity
        /// </summary>
        long? QuantityTaken { get; set; }

        bool? IsSerialized { get; set; }

        bool IsNLag { get; set; }

        /// <summary>
        /// Each ISparePartSerialNumber also carries a SparePart back-reference.
        /// </summary>
        IList<ISparePartSerialNumber> SerialNumbers { get; set; }
    }
}
