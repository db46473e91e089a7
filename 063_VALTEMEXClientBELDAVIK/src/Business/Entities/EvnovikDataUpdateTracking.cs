/*
 * Holds a data type name, a customer location number, an int SequenceNumber and an optional
 * TimeStamp. SequenceNumber starts at 0 and TimeStamp at null until set, and Validate always
 * succeeds.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class EvnovikDataUpdateTracking : EntityBase<IEvnovikDataUpdateTracking>, IEvnovikDataUpdateTracking
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
                       {
                           IsValid = true,
                       };
        }

        public string DataType { get; set; }

        public int SequenceNumber { get; set; }

        public string CustomerLocationNumber { get; set; }

        public DateTime? TimeStamp { get; set; }
    }
}
