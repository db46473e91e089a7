/*
 * Declares a protobuf-net message holding a repeated list (tag 1) of nested Result entries. Each
 * entry has a code, a deletion flag, an int sequence number, break-fix, hourly and post-paid
 * flags, and an Order. Both the message and each Result keep unrecognized wire fields in
 * extensionData, so they round-trip. Order is the only member that tracks whether a value was ever
 * set: its nullable backing field drives ShouldSerializeOrder and ResetOrder, while the public
 * property stays a plain int.
 */
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class ServiceSubType : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Never null and has no setter, so deserialization appends entries to this same list.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<Result> Results { get; } =
            new System.Collections.Generic.List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension extensionData;

            private string codeField = "";

            private bool deletedField;

            private int sequenceNumberField;

            private bool breakFixEnabledField;

            private bool hourlyField;

            /// <summary>
            /// Null means Order was never assigned or was reset, which is kept apart from an
            /// explicit 0.
            /// </summary>
            private int? orderField;

            private bool canBeAddedToPostPaidField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            /// <summary>
            /// Code has no null fallback, so assigning null makes the getter return null, unlike
            /// Order's substitution of 0.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string Code
            {
                get { return this.codeField; }
                set
                {
                    this.codeField = value;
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

            [ProtoMember(3)]
            public int SequenceNumber {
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
            public bool BreakFixEnabled
            {
                get
                {
                    return this.breakFixEnabledField;
                }
                set
                {
                    this.breakFixEnabledField = value;
                }
            }

            [ProtoMember(5)]
            public bool Hourly
            {
                get
                {
                    return this.hourlyField;
                }
                set
                {
                    this.hourlyField = value;
                }
            }

            /// <summary>
            /// For example, a fresh Result reads Order as 0 and ShouldSerializeOrder returns false.
            /// Setting Order = 0 stores 0, so ShouldSerializeOrder becomes true even though the
            /// getter still returns the same 0.
            /// </summary>
            [ProtoMember(6)]
            public int Order
            {
                get {
                    return this.orderField ?? 0;
                }
                set {
                    this.orderField = value;
                }
            }

            /// <summary>
            /// protobuf-net picks this up through the ShouldSerialize naming convention and checks
            /// it before writing Order. It depends on the exact member name.
            /// </summary>
            public bool ShouldSerializeOrder()
            {
                return orderField != null;
            }

            /// <summary>
            /// Returns Order to the unset state, after which the getter yields 0 and
            /// ShouldSerializeOrder returns false again.
            /// </summary>
            public void ResetOrder()
            {
                orderField = null;
            }

            /// <summary>
            /// A plain bool on tag 7 with no unset tracking, so false and never-set cannot be told
            /// apart.
            /// </summary>
            [ProtoMember(7)]
            public bool CanBeAddedToPostPaid
            {
                get {
                    return this.canBeAddedToPostPaidField;
                }
                set {
                    this.canBeAddedToPostPaidField = value;
                }
            }
        }
    }
}
