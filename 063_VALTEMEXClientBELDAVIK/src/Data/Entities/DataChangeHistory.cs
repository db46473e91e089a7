/*
 * Record of one data change: the kind of data involved, a message, a key field value kept as text,
 * and the time it happened.
 */
#region Using Statements
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DataChangeHistory : DataEntityBase<IDataChangeHistory>, IDataChangeHistory
    {
        public virtual string DataType { get; set; }
        public virtual string Message { get; set; }
        public virtual string KeyFieldValue { get; set; }
        public virtual DateTime TimeStamp { get; set; }
    }
}
