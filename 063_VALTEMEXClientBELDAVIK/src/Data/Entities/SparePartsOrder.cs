/*
 * Holds a spare parts order: where and how parts ship, the detail lines, creation date, status,
 * flags for cancelled, matched and syncing, and a customer's name and address as plain strings. It
 * keeps both AssigmentId as a string and Assignment as a reference, with nothing tying the two
 * together.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartsOrder : DataEntityBase<ISparePartsOrder>, ISparePartsOrder
    {
        #region Implementation of ISparePartsOrder

        /// <summary>
        /// A string id held apart from the Assignment reference below; assigning one does not
        /// update the other.
        /// </summary>
        public virtual string AssigmentId
        {
            get;
            set;
        }

        public virtual IShipToType ShipPartsTo
        {
            get;
            set;
        }

        public virtual IShippingMethod ShippingMethod
        {
            get;
            set;
        }

        public virtual string AttentionTo
        {
            get;
            set;
        }

        /// <summary>
        /// Detail lines point back through SparePartOrderDetail.Order, which this class does not
        /// set.
        /// </summary>
        public virtual IList<ISparePartOrderDetail> SpareParts
        {
            get;
            set;
        }

        public virtual DateTime CreatedDate
        {
            get;
            set;
        }

        public virtual string CustomerLocationNumber
        {
            get;
            set;
        }

        public virtual ISparePartOrderStatus OrderStatus
        {
            get;
            set;
        }

        public virtual string CustomerName
        {
            get;
            set;
        }

        /// <summary>
        /// IsCancelled sits beside OrderStatus, and this class does not keep the two in agreement.
        /// </summary>
        public virtual bool IsCancelled
        {
            get;
            set;
        }

        public virtual IAssignment Assignment
        {
            get;
            set;
        }

        public virtual bool IsMatched
        {
            get;
            set;
        }

        /// <summary>
        /// Plain flag with no locking or timing logic here; callers must clear it themselves.
        /// </summary>
        public virtual bool Syncing
        {
            get;
            set; 
        }

        /// <summary>
        /// Customer address fields are stored as loose strings, not references, so they do not
        /// follow later changes to the customer.
        /// </summary>
        public virtual string CustomerAddress
        {
            get;
            set;
        }

        public virtual string CustomerCity
        {
            get;
            set;
        }

        public virtual string CustomerState
        {
            get;
            set;
        }

        public virtual string CustomerPostalCode
        {
            get;
            set;
        }

        public virtual string CustomerCountry
        {
            get;
            set;
        }

        #endregion
    }
}
