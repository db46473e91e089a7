/*
 * Declares a history entry for a data change: the data type affected, a message, the key field
 * value identifying the changed record, and a timestamp.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the DataChangeHistory entity.
    /// </summary>
    public interface IDataChangeHistory : IEntity<IDataChangeHistory>, IValidate
    {
        string DataType { get; set; }
        string Message { get; set; }
        string KeyFieldValue { get; set; }
        DateTime TimeStamp { get; set; }
    }
}
