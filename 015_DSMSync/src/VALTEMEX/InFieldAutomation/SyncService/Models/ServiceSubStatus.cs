/*
 * Declares a protobuf-net message that wraps a repeated list (tag 1) of nested Result entries.
 * Each entry holds a name, a SAPZCode string, a deletion flag, a long sequence number, completion
 * and serviced flags and an integer priority. Both levels keep unrecognized wire fields in an
 * IExtensible extension store, so they survive a read-and-write round trip. Every Result member is
 * a plain pass-through property, with no null substitution, unset tracking or validation.
 */
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class ServiceSubStatus : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Never null and has no setter, so deserialization adds decoded entries to this list in
        /// place.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<Result> Results { get; } =
            new System.Collections.Generic.List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension extensionData;

            private string nameField = "";

            private bool deletedField;

            private string sAPZCodeField = "";

            private long sequenceNumberField;

            private bool isCompletedField;

            private bool isServicedField;

            private int priorityField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            /// <summary>
            /// Name starts as "" and declares "" as its default, so an unassigned Name need not be
            /// written. Assigning null is stored as is and returned by the getter.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string Name
            {
                get { return this.nameField; }
                set
                {
                    this.nameField = value;
                }
            }

            [ProtoMember(2)]
            public bool Deleted
            {
                get
                {
                    return this.deletedField;
                }
                set
                {
                    this.deletedField = value;
                }
            }

            /// <summary>
            /// SAPZCode takes tag 7 even though it is declared before the members tagged 3 to 6.
            /// The tag, not the position, is what existing data depends on.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(7)]
            public string SAPZCode {
                get
                {
                    return this.sAPZCodeField;
                }
                set
                {
                    this.sAPZCodeField = value;
                }
            }

            /// <summary>
            /// SequenceNumber is long here, whereas the other Result types in these models use int,
            /// so it can hold values beyond the Int32 range.
            /// </summary>
            [ProtoMember(3)]
            public long SequenceNumber
            {
                get
                {
                    return this.sequenceNumberField;
                }
                set
                {
                    this.sequenceNumberField = value;
                }
            }

            [ProtoMember(4)]
            public bool IsCompleted
            {
                get
                {
                    return this.isCompletedField;
                }
                set
                {
                    this.isCompletedField = value;
                }
            }

            [ProtoMember(5)]
            public bool IsServiced
            {
                get
                {
                    return this.isServicedField;
                }
                set
                {
                    this.isServicedField = value;
                }
            }

            /// <summary>
            /// Priority is a plain int with the implicit default 0. The code does not restrict its
            /// range.
            /// </summary>
            [ProtoMember(6)]
            public int Priority
            {
                get
                {
                    return this.priorityField;
                }
                set
                {
                    this.priorityField = value;
                }
            }
        }
    }
}
