/*
 * Links one spare part to its order with a quantity, a part order id, tracking numbers, an SST
 * code and completion state. CompletionDate is nullable, so it can be left unset.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    public class SparePartOrderDetail : VALTEMEX.Business.Core.EntityBase<ISparePartOrderDetail>, ISparePartOrderDetail
    {

        public ISparePart SparePart { get; set; }
        public ISparePartsOrder Order { get; set; }
        public int Quantity { get; set; }
        public string PartOrderId { get; set; }
        public IList<ISparePartOrderTracking> TrackingNumbers { get; set; }

        public string SSTCode { get; set; }
        public bool IsCompleted { get; set; }
        public DateTime? CompletionDate { get; set; }


    }
}
