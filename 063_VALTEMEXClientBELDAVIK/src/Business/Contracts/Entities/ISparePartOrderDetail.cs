/*
 * One line of a spare parts order: the part, its quantity, the parent order, tracking numbers and
 * completion state.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePartOrderDetail : IEntity<ISparePartOrderDetail>
    {
        ISparePart SparePart { get; set; }

        /// <summary>
        /// The parent order; ISparePartsOrder holds its detail lines in its SpareParts list.
        /// </summary>
        ISparePartsOrder Order { get; set; }

        int Quantity { get; set; }

        string PartOrderId { get; set; }

        IList<ISparePartOrderTracking> TrackingNumbers { get; set; }

        string SSTCode { get; set; }

        bool IsCompleted { get; set; }

        DateTime? CompletionDate { get; set; }
    }
}
