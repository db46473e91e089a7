/*
 * Declares a protobuf-net message whose tag 1 is a repeated list of Result entries. Each entry has
 * a code, a country, a description, a deletion flag and an int sequence number. Both levels
 * implement IExtensible, so unrecognized wire fields round-trip through extensionData. Every
 * string member starts as "" and has no null fallback or ShouldSerialize pair, so assigning null
 * is returned as null.
 */
using ProtoBuf;
using System.ComponentModel;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class StateProvince : ProtoBuf.IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Name only sets the field name used for this member in schema or text output. The binary
        /// encoding identifies it by tag 1 alone, so changing Name leaves existing data readable,
        /// but changing the tag would not.
        /// </summary>
        [ProtoMember(1, Name = @"results")]
        public System.Collections.Generic.List<StateProvince.Result> Results { get; } =
            new System.Collections.Generic.List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension extensionData;

            private bool deletedField;
            
            private string codeField = "";
            
            private string countryField = "";
            
            private string descriptionField = "";
            
            private int sequenceNumberField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            /// <summary>
            /// Declared before Code but tagged 2. Declaration order has no effect on the wire.
            /// </summary>
            [ProtoMember(2)]
            public bool Deleted
            {
                get { return this.deletedField; }
                set { this.deletedField = value; }
            }

            /// <summary>
            /// The default of "" matches the initializer, so an empty Code counts as the default
            /// value and can be omitted when writing.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string Code
            {
                get { return this.codeField; }
                set { this.codeField = value; }
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(4)]
            public string Country
            {
                get { return this.countryField; }
                set { this.countryField = value; }
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(5)]
            public string Description
            {
                get { return this.descriptionField; }
                set { this.descriptionField = value; }
            }

            /// <summary>
            /// An int sequence number on tag 3 that defaults to 0, with no unset tracking.
            /// </summary>
            [ProtoMember(3)]
            public int SequenceNumber
            {
                get { return this.sequenceNumberField; }
                set { this.sequenceNumberField = value; }
            }
        }
    }
}
