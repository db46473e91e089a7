/*
 * Declares one line of a spare parts order: the part, its quantity, the owning order, tracking
 * numbers, SST code and completion state.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartOrderDetail entity.
    /// </summary>
    public interface ISparePartOrderDetail : IEntity, IEntity<ISparePartOrderDetail>
    {
        int Quantity { get; set; }
        string PartOrderId { get; set; }
        ISparePart SparePart { get; set; }
        ISparePartsOrder Order { get; set; }
        IList<ISparePartOrderTracking> TrackingNumbers { get; set; }
        string SSTCode { get; set; }
        bool IsCompleted { get; set; }
        /// <summary>
        /// Nullable, so a line that is not completed can have no date.
        /// </summary>
        DateTime? CompletionDate { get; set; }
    }
}
