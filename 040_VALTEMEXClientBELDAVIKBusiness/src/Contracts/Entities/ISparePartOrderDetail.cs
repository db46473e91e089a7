using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a spare part order detail.
    /// </summary>
    [ContractClass(typeof(SparePartOrderDetailContracts))]
    public interface ISparePartOrderDetail : IEntity<ISparePartOrderDetail>
    {
        /// <summary>
        /// Gets or sets the spare part.
        /// </summary>
        ISparePart SparePart { get; set; }

        /// <summary>
        /// Gets or sets the spare part order.
        /// </summary>
        ISparePartsOrder Order { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        int Quantity { get; set; }

        /// <summary>
        /// Identifier of this line of the order, kept apart from the entity id.
        /// </summary>
        string PartOrderId { get; set; }

        /// <summary>
        /// A single line can carry several shipment tracking numbers.
        /// </summary>
        IList<ISparePartOrderTracking> TrackingNumbers { get; set; }

        string SSTCode { get; set; }

        /// <summary>
        /// CompletionDate stays null while the line is not completed.
        /// </summary>
        bool IsCompleted { get; set; }

        DateTime? CompletionDate { get; set; }
    }
}
