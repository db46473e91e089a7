/*
 * Defines the protobuf-net contract for an item category: a code, a deleted flag, a sequence
 * number and a post-paid flag, with undeclared incoming fields kept through the extension object.
 */
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class ItemCategory : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        [DefaultValue("")]
        public string Code { get; set; } = "";

        [ProtoMember(2)]
        public bool Deleted { get; set; }

        [ProtoMember(3)]
        public int SequenceNumber { get; set; }

        [ProtoMember(4)]
        public bool IsPostPaid { get; set; }
    }
}
