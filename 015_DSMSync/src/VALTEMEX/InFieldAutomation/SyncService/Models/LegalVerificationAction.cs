/*
 * Defines a protobuf-net message that wraps a repeated list of nested Result entries, each with a
 * SalesOrgCode, name, deleted flag and sequence number.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class LegalVerificationAction : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// The list is created once and has no setter, so protobuf-net adds deserialized items into
        /// this same instance. An empty list writes no field 1 entries at all.
        /// </summary>
        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
            }

            [ProtoMember(1)]
            [DefaultValue("")]
            public string SalesOrgCode { get; set; } = "";

            [ProtoMember(2)]
            public bool Deleted { get; set; }

            [ProtoMember(3)]
            public int SequenceNumber { get; set; }

            [ProtoMember(4)]
            [DefaultValue("")]
            public string Name { get; set; } = "";
        }
    }
}
