/*
 * One line of a spare parts order: the part, an integer quantity, its part-order id, SST code and
 * tracking numbers. It also holds the completion state with an optional completion date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class SparePartOrderDetail
    {
        [DataMember]
        public virtual long Id { get; set; }

        [DataMember]
        public virtual int Quantity { get; set; }

        [DataMember]
        public virtual string PartOrderId { get; set; }

        [DataMember]
        public virtual SparePart SparePart { get; set; }

        [DataMember]
        public virtual IList<TrackingInformation> TrackingNumbers { get; set; }

        [DataMember]
        public virtual string SSTCode { get; set; }

        [DataMember]
        public virtual bool IsCompleted { get; set; }

        /// <summary>
        /// Nullable, so a line can have no date; the class does not tie it to IsCompleted.
        /// </summary>
        [DataMember]
        public virtual DateTime? CompletionDate { get; set; }
    }
}
