/*
 * Persisted record of the sequence number and optional timestamp for one data type and customer
 * location number.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class EvnovikDataUpdateTracking : DataEntityBase<IEvnovikDataUpdateTracking>, IEvnovikDataUpdateTracking
    {
        public virtual String DataType { get; set; }

        public virtual String CustomerLocationNumber { get; set; }

        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// A null value means no timestamp has been recorded.
        /// </summary>
        public virtual DateTime? TimeStamp { get; set; }
    }
}
