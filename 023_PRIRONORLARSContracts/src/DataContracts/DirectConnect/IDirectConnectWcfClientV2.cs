/*
 * Defines the version-2 WCF contracts for streamed exchanges with a device. A test order goes out
 * as a stream, with the device hash code, or a richer header object, in a SOAP header. Replies
 * come back either as a header plus a stream, or as a bare reply header in the body. Message
 * contracts fix wrapper names and namespaces on the wire, and data contracts carry the header
 * objects under the v2 namespace. Each streamed message keeps its Stream as the only body member,
 * as WCF requires for streamed bodies.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    #region Miracal V2
    /// <summary>
    /// Reply to a device request: status, time and device hash code travel in the header, so the
    /// body can be the raw stream.
    /// </summary>
    [MessageContract(WrapperName = "MiracalMessageReply", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class MiracalMessageReply
    {
        public MiracalMessageReply()
        {
        }
        /// <summary>
        /// The parameters share the members' names, hence the this. qualifiers; the stream
        /// reference is stored as given, without being read here.
        /// </summary>
        public MiracalMessageReply(MiracalReplyHeader Header, System.IO.Stream DataStream)
        {
            this.Header = Header;
            this.DataStream = DataStream;
        }

        /// <summary>
        /// Because this is a message header, it can be read before the body stream is consumed.
        /// </summary>
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public MiracalReplyHeader Header;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.IO.Stream DataStream;
    }

    /// <summary>
    /// StatusCode and TimeStamp are kept as strings, so parsing them is left to the reader.
    /// </summary>
    [System.Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/PRIRONOR.Lars3.DirectConnect.v2")]
    public class MiracalReplyHeader : IDeviceHashCode
    {
        [DataMember]
        public string DeviceHashcode { get; init; }

        [DataMember]
        public string StatusCode { get; init; }

        [DataMember]
        public string TimeStamp { get; init; }
    }

    [System.Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/PRIRONOR.Lars3.DirectConnect.v2")]
    public class TestOrderMessageHeader : IDeviceHashCode
    {
        public TestOrderMessageHeader() { }
        [DataMember]
        public string DeviceHashcode { get; init; }
    }

    /// <summary>
    /// Unlike MiracalMessageReply, the reply header is itself the body member, named replyObject on
    /// the wire, and no stream follows it.
    /// </summary>
    [MessageContract(WrapperName = "TestOrderMessageReply", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class TestOrderMessageReply
    {
        public TestOrderMessageReply() { }
        public TestOrderMessageReply(MiracalReplyHeader replyObject)
        {
            ReplyObject = replyObject;
        }

        [MessageBodyMember(Namespace = "http://tempuri.org/", Name = "replyObject", Order = 0)]
        public MiracalReplyHeader ReplyObject { get; init; }
    }

    /// <summary>
    /// Sends a test order: the device hash code is a plain string header and the order content is
    /// the streamed body.
    /// </summary>
    [MessageContract(WrapperName = "TestOrderMessage", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class TestOrderMessage
    {
        public TestOrderMessage() { }
        public TestOrderMessage(string DeviceHashcode, System.IO.Stream TestOrderStream)
        {
            this.DeviceHashcode = DeviceHashcode;
            this.TestOrderStream = TestOrderStream;
        }
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string DeviceHashcode { get; init; }
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.IO.Stream TestOrderStream { get; init; }
    }

    /// <summary>
    /// Header for the extended test order, which adds a test name to the device hash code.
    /// </summary>
    [DataContract(Name = "TestOrderHeaderEx", Namespace = "http://schemas.datacontract.org/2004/07/PRIRONOR.Lars3.DirectConnect.v2")]
    public class TestOrderHeaderEx : IDeviceHashCode
    {
        [DataMember]
        public string DeviceHashcode { get; init; }
        [DataMember]
        public string TestName { get; init; }
    }

    /// <summary>
    /// Extended form of TestOrderMessage: the header is a whole TestOrderHeaderEx object instead of
    /// a bare string, and the body is still a stream.
    /// </summary>
    [MessageContract(WrapperName = "TestOrderMessageEx", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class TestOrderMessageEx
    {
        public TestOrderMessageEx() { }
        public TestOrderMessageEx(TestOrderHeaderEx DataHeader, System.IO.Stream DataStream)
        {
            this.DataHeader = DataHeader;
            this.DataStream = DataStream;
        }
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public TestOrderHeaderEx DataHeader { get; init; }
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.IO.Stream DataStream { get; init; }
    }
    #endregion
}
