/*
 * One line of a spare parts order: the part, its quantity, the owning order, its tracking numbers
 * and its completion state.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderDetail : DataEntityBase<ISparePartOrderDetail>, ISparePartOrderDetail
    {
        #region Constructors

        public SparePartOrderDetail()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual int Quantity { get; set; }

        public virtual string PartOrderId { get; set; }

        public virtual ISparePart SparePart { get; set; }

        public virtual ISparePartsOrder Order { get; set; }

        /// <summary>
        /// Not initialised by the constructor, so it stays null until a list is assigned; code that
        /// adds tracking numbers must create the list first.
        /// </summary>
        public virtual IList<ISparePartOrderTracking> TrackingNumbers { get; set; }

        public virtual string SSTCode { get; set; }

        public virtual bool IsCompleted { get; set; }

        /// <summary>
        /// Nullable, and nothing here ties it to IsCompleted, so the two can disagree unless
        /// callers keep them in step.
        /// </summary>
        public virtual DateTime? CompletionDate { get; set; }

        #endregion
    }
}
