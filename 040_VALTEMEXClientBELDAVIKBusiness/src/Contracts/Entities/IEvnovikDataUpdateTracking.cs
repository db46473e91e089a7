/*
 * Declares an entity that stores an integer sequence number and an optional time stamp for each
 * combination of data type string and customer location number.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Core;

    public interface IEvnovikDataUpdateTracking : IEntity<IEvnovikDataUpdateTracking>
    {
        string DataType
        {
            get; set;
        }

        string CustomerLocationNumber
        {
            get; set;
        }

        int SequenceNumber
        {
            get; set;
        }

        Nullable<DateTime> TimeStamp
        {
            get; set;
        }
    }
}
