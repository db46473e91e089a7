/*
 * Represents one line of a spare parts order: the part, the owning order, the quantity, a part
 * order id, tracking numbers, an SST code, and completion state with an optional completion date.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SparePartOrderDetail : EntityBase<ISparePartOrderDetail>, ISparePartOrderDetail
    {
        public ISparePart SparePart { get; set; }

        public ISparePartsOrder Order { get; set; }

        public int Quantity { get; set; }

        public string PartOrderId { get; set; }

        public IList<ISparePartOrderTracking> TrackingNumbers { get; set; }

        public string SSTCode { get; set; }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// CompletionDate is nullable, so an incomplete line can hold no date instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? CompletionDate { get; set; }
    }
}
