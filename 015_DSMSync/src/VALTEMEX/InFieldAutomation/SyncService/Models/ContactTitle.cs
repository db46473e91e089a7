/*
 * Defines the protobuf-net contract for a contact title entry with a code, display text, deleted
 * flag, sequence number and suffix flag; incoming fields it does not declare are kept in an
 * extension object so they are written back out.
 */
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class ContactTitle : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        [DefaultValue("")]
        public string ContactTitleCode { get; set; } = "";

        [ProtoMember(2)]
        public bool Deleted { get; set; }

        [ProtoMember(3)]
        public int SequenceNumber { get; set; }

        [ProtoMember(4)]
        [DefaultValue("")]
        public string ContactTitleText { get; set; } = "";

        [ProtoMember(5)]
        public bool IsSuffix { get; set; }
    }
}
