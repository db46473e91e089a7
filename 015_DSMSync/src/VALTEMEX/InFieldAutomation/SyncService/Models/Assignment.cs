/*
 * Defines protobuf-net message contracts for an assignment record and for the two request messages
 * nested inside it, which share several of its fields. Each class keeps fields it does not declare
 * in an extension object, so data from a newer schema is written back out after a read. Most
 * string members start as "" and carry a DefaultValue of "". CSAXml and EmailXml instead keep a
 * nullable backing field, so a value that was never set can be told apart from an empty one. Wire
 * compatibility rests on the ProtoMember numbers, not on property names or their order.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class Assignment : IExtensible
    {
        /// <summary>
        /// Holds incoming fields that this contract does not declare; protobuf-net creates it on
        /// demand through GetExtensionObject.
        /// </summary>
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Null means never assigned or reset, yet the getter still returns "" in that case.
        /// </summary>
        private string __pbn__CSAXml;
        private string __pbn__EmailXml;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        [DefaultValue("")]
        public string assignmentXml { get; set; } = "";

        [ProtoMember(2)]
        [DefaultValue("")]
        public string CSAAssignmentIdentifier { get; set; } = "";

        [ProtoMember(3)]
        [DefaultValue("")]
        public string CSAServiceOrderIdentifier { get; set; } = "";

        [ProtoMember(4)]
        [DefaultValue("")]
        public string CSAXml
        {
            get { return __pbn__CSAXml ?? ""; }
            set { __pbn__CSAXml = value; }
        }

        /// <summary>
        /// protobuf-net finds this method by naming convention. It returns true once any value,
        /// even "", has been assigned, and false again after ResetCSAXml.
        /// </summary>
        public bool ShouldSerializeCSAXml()
        {
            return __pbn__CSAXml != null;
        }

        public void ResetCSAXml()
        {
            __pbn__CSAXml = null;
        }

        [ProtoMember(5)]
        [DefaultValue("")]
        public string EmailXml
        {
            get { return __pbn__EmailXml ?? ""; }
            set { __pbn__EmailXml = value; }
        }

        /// <summary>
        /// Follows the same presence rule as CSAXml: assigning "" makes this true, and
        /// ResetEmailXml makes it false.
        /// </summary>
        public bool ShouldSerializeEmailXml()
        {
            return __pbn__EmailXml != null;
        }

        public void ResetEmailXml()
        {
            __pbn__EmailXml = null;
        }
        
        [ProtoMember(6)]
        [DefaultValue("")]
        public string CustomerAddress { get; set; } = "";

        [ProtoMember(7)]
        [DefaultValue("")]
        public string CustomerCity { get; set; } = "";

        [ProtoMember(8)]
        [DefaultValue("")]
        public string CustomerName { get; set; } = "";

        [ProtoMember(9)]
        [DefaultValue("")]
        public string CustomerLocationNumber { get; set; } = "";

        /// <summary>
        /// This is a 64-bit integer here, unlike the bool Deleted on ContactTitle, ItemCategory and
        /// the Result types.
        /// </summary>
        [ProtoMember(10)]
        public Int64 Deleted { get; set; }
        
        [ProtoMember(11)]
        public Int64 Duration { get; set; }

        /// <summary>
        /// Name only sets the schema name "ETA", and field 12 is what goes on the wire. WellKnown
        /// writes a google.protobuf.Timestamp, and a null value writes nothing.
        /// </summary>
        [ProtoMember(12, Name = "ETA", DataFormat = DataFormat.WellKnown)]
        public DateTime? Eta { get; set; }

        [ProtoMember(13)]
        public int SequenceNumber { get; set; }

        [ProtoMember(14)]
        [DefaultValue("")]
        public string WorkDescription { get; set; } = "";

        [ProtoMember(15, DataFormat = DataFormat.WellKnown)]
        public DateTime? CsaDate { get; set; }

        #region Web Service Requests
        [ProtoContract]
        public class GetRequest : IExtensible
        {
            private IExtension __pbn__extensionData;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
            }

            [ProtoMember(1)]
            [DefaultValue("")]
            public string UserName { get; set; } = "";

            [ProtoMember(2)]
            public int SequenceNumber { get; set; }
        }

        /// <summary>
        /// Fields 2 to 5 use the same numbers and types as in Assignment. CsaDate, though, is field
        /// 6 here and field 15 there, and UserName takes field 1, so neither message can be read as
        /// the other.
        /// </summary>
        [ProtoContract]
        public class SendRequest : IExtensible
        {
            private IExtension __pbn__extensionData;
            /// <summary>
            /// These null-backed fields follow the same ShouldSerialize and Reset presence rules as
            /// Assignment's CSAXml and EmailXml.
            /// </summary>
            private string __pbn__CSAXml;
            private string __pbn__EmailXml;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
            }

            [ProtoMember(1)]
            [DefaultValue("")]
            public string UserName { get; set; } = "";

            [ProtoMember(2)]
            [DefaultValue("")]
            public string CSAAssignmentIdentifier { get; set; } = "";

            [ProtoMember(3)]
            [DefaultValue("")]
            public string CSAServiceOrderIdentifier { get; set; } = "";

            [ProtoMember(4)]
            [DefaultValue("")]
            public string CSAXml
            {
                get { return __pbn__CSAXml ?? ""; }
                set { __pbn__CSAXml = value; }
            }

            public bool ShouldSerializeCSAXml()
            {
                return __pbn__CSAXml != null;
            }

            public void ResetCSAXml()
            {
                __pbn__CSAXml = null;
            }

            [ProtoMember(5)]
            [DefaultValue("")]
            public string EmailXml
            {
                get { return __pbn__EmailXml ?? ""; }
                set { __pbn__EmailXml = value; }
            }

            public bool ShouldSerializeEmailXml()
            {
                return __pbn__EmailXml != null;
            }

            public void ResetEmailXml()
            {
                __pbn__EmailXml = null;
            }

            /// <summary>
            /// Encoded as a Timestamp like Assignment.CsaDate, but under field 6.
            /// </summary>
            [ProtoMember(6, DataFormat = DataFormat.WellKnown)]
            public DateTime? CsaDate { get; set; }
        }
        #endregion Web Service Requests
    }
}
