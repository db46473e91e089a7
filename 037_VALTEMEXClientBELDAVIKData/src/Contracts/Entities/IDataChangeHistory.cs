/*
 * Change history entry recording the data type, key field value, message and timestamp for one
 * changed record.
 */
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDataChangeHistory : IEntity, IEntity<IDataChangeHistory>
    {
        string DataType { get; set; }
        string Message { get; set; }
        string KeyFieldValue { get; set; }
        DateTime TimeStamp { get; set; }
    }
}
