/*
 * Tracks an integer sequence number per data type and customer location number, with an optional
 * timestamp.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEvnovikDataUpdateTracking : IEntity, IEntity<IEvnovikDataUpdateTracking>
    {
        string DataType { get; set; }
        string CustomerLocationNumber { get; set; }
        int SequenceNumber { get; set; }
        DateTime? TimeStamp { get; set; }
    }
}
