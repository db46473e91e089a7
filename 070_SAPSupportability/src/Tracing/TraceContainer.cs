/*
 * Holds the values of an end-to-end trace document: a message with timing, sizes, headers and
 * attached client trace descriptors, a navigation event, a screenshot name and a performance
 * counter sample. SapXmlElement attributes on each type and property give the element or attribute
 * name, whether it is mandatory, a default value, CDATA wrapping and a format string. Passport,
 * CorrelationId, ResponseFile and AdditionalInfo carry no such attribute. Apart from two
 * construction-time defaults and one setter that normalizes empty strings, the classes only hold
 * values.
 */
using System.Collections.Generic;
using System;

namespace SAP.Supportability.Tracing
{
    [SapXmlElement]
    public sealed class ClientTraceType
    {
        public ClientTraceType()
        {
            // Set in code as well as by DefaultValue, so a new instance already holds text/plain
            // before anything reads it.
            ContentType = "text/plain";
        }

        [SapXmlElement(ElementName = "fileName", IsAttribute = true)]
        public string FileName { get; set; }

        [SapXmlElement(ElementName = "format", IsAttribute = true)]
        public string Format { get; set; }

        [SapXmlElement(ElementName = "content-type", IsAttribute = true, DefaultValue = "text/plain")]
        public string ContentType { get; set; }

        [SapXmlElement(IsAttribute = true)]
        public string Value { get; set; }
    }

    [SapXmlElement]
    public sealed class Message
    {
        /// <summary>
        /// Backing field for RequestHeader, needed because the setter turns empty strings into
        /// null.
        /// </summary>
        private string requestHeader;

        [SapXmlElement(ElementName = "id", IsAttribute = true)]
        public uint Id
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "name", IsMandatory = true, IsAttribute = true)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a message can leave port and protocol unset instead of holding 0 or the
        /// enum's zero value.
        /// </summary>
        [SapXmlElement(ElementName = "localPort", IsAttribute = true)]
        public ushort? LocalPort
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "protocol", IsAttribute = true)]
        public MessageProtocol? Protocol
        {
            get;
            set;
        }

        /// <summary>
        /// Only code in the same assembly can create messages; XTimeStamp is stamped at creation
        /// with the local offset, so the mandatory x-timestamp element always has a value.
        /// </summary>
        internal Message()
        {
            XTimeStamp = DateTimeOffset.Now;
        }

        public ExtendedPassport Passport { get; set; }


        /// <summary>
        /// The hexBinary format names how the Guid is written in the dsrGuid attribute.
        /// </summary>
        [SapXmlElement(ElementName = "dsrGuid", IsAttribute = true, Format = "hexBinary")]
        public System.Guid TransactionId { get; set; }

        public string CorrelationId { get; set; }

        /// <summary>
        /// The backslashes make G, M and T literal, so the pattern writes
        /// day.month.four-digit-year, 24-hour time with milliseconds, then the offset after GMT; an
        /// offset of +01:00 appears as GMT+01:00.
        /// </summary>
        [SapXmlElement(ElementName = "firstByteReceived", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? FirstByteReceived { get; set; }

        [SapXmlElement(ElementName = "firstByteSent", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? FirstByteSent { get; set; }

        [SapXmlElement(ElementName = "lastByteReceived", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? LastByteReceived { get; set; }

        [SapXmlElement(ElementName = "lastByteSent", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? LastByteSent { get; set; }

        [SapXmlElement(ElementName = "received")]
        public UInt64 Received { get; set; }

        [SapXmlElement(ElementName = "requestBody", IsCData = true)]
        public string RequestBody { get; set; }

        /// <summary>
        /// An assigned empty string is stored as null, so reading it back gives null rather than an
        /// empty value.
        /// </summary>
        [SapXmlElement(ElementName = "requestHeader", IsCData = true)]
        public string RequestHeader
        {
            get{return requestHeader;}
            set {requestHeader = string.IsNullOrEmpty(value) ? null : value;} //remove empty trace item
        }

        public Object ResponseFile { get; set; }
        public Object AdditionalInfo { get; set; }

        /// <summary>
        /// Sequence of attached trace descriptors, each with file name, format, content type and
        /// value given as attributes.
        /// </summary>
        [SapXmlElement(ElementName = "ClientTrace")]
        public IEnumerable<ClientTraceType> ClientTrace { get; set; }
        
        [SapXmlElement(ElementName = "responseHeader", IsCData = true)]
        public string ResponseHeader { get; set; }

        ///<summary>Default Value: (OPEN)</summary>
        [SapXmlElement(ElementName = "returnCode", IsMandatory = true, DefaultValue = "(OPEN)")]
        public string ReturnCode { get; set; }

        /// <summary>
        /// Mandatory and wrapped as CDATA, like the header and body fields above.
        /// </summary>
        [SapXmlElement(ElementName = "requestLine", IsCData = true, IsMandatory = true)]
        public string RequestLine { get; set; }

        [SapXmlElement(ElementName = "sent")]
        public UInt64 Sent { get; set; }

        /// <summary>Received message time in milliseconds</summary>
        [SapXmlElement(ElementName = "duration")]
        public UInt64 Duration { get; set; }

        [SapXmlElement(ElementName = "x-timestamp", IsMandatory = true, Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset XTimeStamp { get; set; }

    }


    /// <summary>
    /// Only the Uri is marked mandatory; TimeStamp is not nullable, so an unset value stays
    /// default(DateTimeOffset) rather than being absent.
    /// </summary>
    [SapXmlElement(ElementName = "event")]
    public sealed class Event
    {
        public Event()
        {
        }

        [SapXmlElement(ElementName = "name")]
        public EventName Name { get; set; }

        [SapXmlElement(ElementName = "event-timestamp", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// Typed as Uri, so it holds a parsed address rather than free text.
        /// </summary>
        [SapXmlElement(ElementName = "event-url", IsMandatory = true)]
        public Uri Uri { get; set; }
    }

    /// <summary>
    /// Container class holding a screenshot.
    /// </summary>
    [SapXmlElement(ElementName = "screenshot")]
    public sealed class Screenshot
    {
        /// <summary>
        /// Name of the screenshot file.
        /// </summary>
        [SapXmlElement(ElementName = "name", IsMandatory = true)]
        public string Name { get; set; }
    }

    /// <summary>
    /// One performance sample framed by the mandatory Timer_start and Timer_stop strings; the
    /// process counters prefixed IE are nullable and can be absent, while the committed-memory and
    /// total-CPU values always hold a number.
    /// </summary>
    [SapXmlElement(ElementName = "PerformanceCounterDataCollector")]
    public sealed class PerformanceCounterDataCollector
    {
        [SapXmlElement(ElementName = "Timer_start", IsMandatory = true)]
        public string TimerStart { get; set; }

        /// <summary>
        /// Int16 limits the interval to 32767 ms, about 32.8 seconds.
        /// </summary>
        [SapXmlElement(ElementName = "Performance_Interval_ms")]
        public Int16 PerformanceIntervalMs { get; set; }

        /// <summary>
        /// Unsigned 64-bit, so the byte count cannot be negative.
        /// </summary>
        [SapXmlElement(ElementName = "Memory_Committed_Bytes")]
        public UInt64 MemoryCommittedBytes { get; set; }

        [SapXmlElement(ElementName = "IE_Private_Bytes")]
        public UInt64? IePrivateBytes { get; set; }

        [SapXmlElement(ElementName = "IE_Virtual_Bytes")]
        public UInt64? IeVirtualBytes { get; set; }

        [SapXmlElement(ElementName = "IE_Workingset")]
        public UInt64? IeWorkingset { get; set; }

        /// <summary>Total CPU utilization in percent</summary>
        [SapXmlElement(ElementName = "Total_Processor_Time", Format = "N2")]
        public Double TotalProcessorTime { get; set; }

        /// <summary>
        /// N2 writes two decimals with group separators, so under a culture with comma grouping
        /// 1234.567 becomes 1,234.57.
        /// </summary>
        [SapXmlElement(ElementName = "IE_Processor_Time", Format = "N2")]
        public Double? IeProcessorTime { get; set; }

        /// <summary>
        /// Kept as a string like Timer_start, so any timestamp format is stored as given.
        /// </summary>
        [SapXmlElement(ElementName = "Timer_stop", IsMandatory = true)]
        public string TimerStop { get; set; }
    }
}
