/*
 * Records one data change: a data type, a message, a key field value and a time stamp. Validate
 * accepts every instance without checking any of these.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class DataChangeHistory : EntityBase<IDataChangeHistory>, IDataChangeHistory
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string DataType { get; set; }

        public string Message { get; set; }

        public string KeyFieldValue { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
