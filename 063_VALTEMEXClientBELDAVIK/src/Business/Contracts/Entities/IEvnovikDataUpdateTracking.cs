/*
 * Contract for a record pairing a data type and a customer location number with an integer
 * sequence number and an optional timestamp.
 */
using System.ServiceModel;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IEvnovikDataUpdateTracking : IEntity<IEvnovikDataUpdateTracking>
    {
        string DataType { get; set; }
        string CustomerLocationNumber { get; set; }
        int SequenceNumber { get; set; }
        Nullable<DateTime> TimeStamp { get; set; } 
    }
}
