/*
 * Header of a spare parts order. It records where and how parts ship, who they are for, the
 * customer's name and address, and the status and flags. The detail lines are in SpareParts. The
 * order reaches its assignment in two ways, through the AssigmentId string and through the
 * Assignment reference, and nothing here keeps the two in step.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartsOrder : DataEntityBase<ISparePartsOrder>, ISparePartsOrder
    {
        #region Constructors

        public SparePartsOrder()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string AssigmentId { get; set; }

        public virtual IShipToType ShipPartsTo { get; set; }

        public virtual IShippingMethod ShippingMethod { get; set; }

        public virtual string AttentionTo { get; set; }

        /// <summary>
        /// Not initialised by the constructor, so it is null until a list is assigned.
        /// </summary>
        public virtual IList<ISparePartOrderDetail> SpareParts { get; set; }

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public virtual DateTime CreatedDate { get; set; }

        public virtual string CustomerLocationNumber { get; set; }

        public virtual ISparePartOrderStatus OrderStatus { get; set; }

        public virtual string CustomerName { get; set; }

        public virtual bool IsCancelled { get; set; }

        public virtual IAssignment Assignment { get; set; }

        public virtual bool IsMatched { get; set; }

        public virtual bool Syncing { get; set; }

        public virtual string CustomerAddress { get; set; }

        public virtual string CustomerCity { get; set; }

        public virtual string CustomerState { get; set; }

        public virtual string CustomerPostalCode { get; set; }

        public virtual string CustomerCountry { get; set; }
        #endregion
    }
}
