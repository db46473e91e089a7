/*
 * One line of a spare parts order: a part with a quantity, the owning order, a part order id, a
 * service subtype code, tracking numbers and a completion state.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderDetail : DataEntityBase<ISparePartOrderDetail>, ISparePartOrderDetail
    {
        #region Implementation of ISparePartOrderDetail

        public virtual int Quantity
        {
            get;
            set;
        }

        public virtual string PartOrderId
        {
            get;
            set;
        }

        public virtual ISparePart SparePart
        {
            get;
            set;
        }

        /// <summary>
        /// Back-reference to the owning order; it is not added to SparePartsOrder.SpareParts by
        /// this class.
        /// </summary>
        public virtual ISparePartsOrder Order
        {
            get;
            set;
        }

        /// <summary>
        /// The tracking entries point back only by a raw OrderDetailsId, not by a reference to this
        /// object.
        /// </summary>
        public virtual IList<ISparePartOrderTracking> TrackingNumbers
        {
            get;
            set;
        }

        public virtual string SSTCode
        {
            get;
            set;
        }

        /// <summary>
        /// IsCompleted and CompletionDate are set separately, and nothing here keeps them
        /// consistent.
        /// </summary>
        public virtual bool IsCompleted
        {
            get;
            set;
        }

        public virtual DateTime? CompletionDate
        {
            get;
            set;
        }

        #endregion
    }
}
