/*
 * Describes one downloaded service event. Result is nullable, so null is distinct from false, and
 * ServiceTasks has no initializer, so it stays null until set.
 */
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ServiceEventDownloadContract
    {
        public long DeviceServerId { get; set; }
        public string ServiceEventFile { get; set; }
        public long ServerId { get; set; }
        public string EventType { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool? Result { get; set; }

        public int SequenceNumber { get; set; }
        public string TechnicianId { get; set; }

        public string DocumentLocation { get; set; }
        /// <summary>
        /// Each task tuple holds a string, a required DateTime, an optional DateTime and an
        /// optional bool.
        /// </summary>
        public IList<Tuple<string, DateTime, DateTime?, bool?>> ServiceTasks { get; set; }
    }
}
