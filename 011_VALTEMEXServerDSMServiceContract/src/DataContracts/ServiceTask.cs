/*
 * One task within a service event, holding its type, time stamp, a second optional DateTime, its
 * result and a link back to its event.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceTask
    {
        public ServiceTask() { }

        /// <summary>
        /// Reads only Item3 through Item6 of the tuple; the two long values in Item1 and Item2 are
        /// ignored. Item5 goes into the nullable TimeSpan property.
        /// </summary>
        public ServiceTask(Tuple<long, long, string, DateTime, DateTime, bool?> item, ServiceEvent evnt)
        {
            Event = evnt;
            TaskType = item.Item3;
            TimeStamp = item.Item4;
            TimeSpan = item.Item5;
            Result = item.Item6;
        }

        [DataMember]
        public virtual ServiceEvent Event { get; set; }

        [DataMember]
        public virtual bool? Result { get; set; }

        [DataMember]
        public virtual string TaskType { get; set; }

        /// <summary>
        /// Despite its name this is a DateTime?, not a System.TimeSpan.
        /// </summary>
        [DataMember]
        public virtual DateTime? TimeSpan { get; set; }

        [DataMember]
        public virtual DateTime TimeStamp { get; set; }
    }
}
