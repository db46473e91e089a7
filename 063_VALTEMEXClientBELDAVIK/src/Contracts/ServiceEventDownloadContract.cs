/*
 * Describes one service event on a device, with its outcome, sequence number, technician and task
 * list.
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
        /// The tuple items are a string, a DateTime, a nullable DateTime and a nullable bool, read
        /// as Item1 to Item4; the list starts null.
        /// </summary>
        public IList<Tuple<string, DateTime, DateTime?, bool?>> ServiceTasks { get; set; }
    }
}
