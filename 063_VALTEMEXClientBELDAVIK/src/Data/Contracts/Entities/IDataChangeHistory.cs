/*
 * Records a change message for one data type and key field value, stamped with a non-nullable
 * DateTime.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDataChangeHistory : IEntity<IDataChangeHistory>
    {
        string DataType { get; set; }
        string Message { get; set; }
        string KeyFieldValue { get; set; }
        DateTime TimeStamp { get; set; }
    }
}
