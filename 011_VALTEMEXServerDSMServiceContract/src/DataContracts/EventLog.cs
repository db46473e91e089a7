/*
 * One logged event: an id, its source and type as strings, a timestamp, and the event payload as
 * text.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class EventLog
    {
        [DataMember]
        public long Id
        {
            get;
            set;
        }

        [DataMember]
        public string Source
        {
            get;
            set;
        }

        [DataMember]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so an unset stamp arrives as DateTime.MinValue; the type itself does not
        /// force a UTC Kind.
        /// </summary>
        [DataMember]
        public DateTime UtcDateStamp
        {
            get;
            set;
        }

        [DataMember]
        public string EventData
        {
            get;
            set;
        }
    }
}
