/*
 * Declares a protobuf-net message with a repeated list (tag 1) of nested Result entries. Each
 * entry holds a deletion flag, a sequence number, a part number, a unit of measure and two boolean
 * attributes. Unknown wire fields are kept in each level's extensionData, so they round-trip.
 * UnitOfMeasure, IsSerialized and IsNLag sit on nullable backing fields: the getters substitute ""
 * or false when a value is unset, and the matching ShouldSerialize and Reset methods at the end
 * read and clear that unset state.
 */
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class SparePart : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Never null and has no setter, so deserialization adds entries to this list in place.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<Result> Results { get; } =
            new System.Collections.Generic.List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension extensionData;

            private bool deletedField;

            private string partNumberField = "";

            private int sequenceNumberField;

            /// <summary>
            /// Has no initializer, unlike partNumberField, so it starts null, which marks
            /// UnitOfMeasure as unset.
            /// </summary>
            private string unitOfMeasureField;

            /// <summary>
            /// Null means the value was not assigned. The getter's GetValueOrDefault turns that
            /// into false.
            /// </summary>
            private bool? isSerializedField;

            private bool? isNLagField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            [ProtoMember(1)]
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

            [ProtoMember(2)]
            public int SequenceNumber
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

            /// <summary>
            /// PartNumber has no null fallback, so assigning null makes the getter return null,
            /// unlike UnitOfMeasure.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(3)]
            public string PartNumber {
                get { return this.partNumberField; }
                set
                {
                    this.partNumberField = value;
                }
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(4)]
            public string UnitOfMeasure
            {
                get
                {
                    return this.unitOfMeasureField ?? "";
                }
                set
                {
                    this.unitOfMeasureField = value;
                }
            }

            /// <summary>
            /// For example, a new Result reads IsSerialized as false and
            /// ShouldSerializeIsSerialized returns false. After IsSerialized = false the getter
            /// still reads false, but ShouldSerializeIsSerialized returns true, so an explicit
            /// false can be told apart from no value.
            /// </summary>
            [ProtoMember(5)]
            public bool IsSerialized
            {
                get { return this.isSerializedField.GetValueOrDefault(); }
                set { this.isSerializedField = value; }
            }

            [ProtoMember(6)]
            public bool IsNLag {
                get { return this.isNLagField.GetValueOrDefault(); }
                set { this.isNLagField = value; }
            }
            /// <summary>
            /// protobuf-net pairs this method with UnitOfMeasure through the ShouldSerialize naming
            /// convention, and it checks the method before writing tag 4.
            /// </summary>
            public bool ShouldSerializeUnitOfMeasure()
            {
                return this.unitOfMeasureField != null;
            }

            /// <summary>
            /// Clears the field back to null, so UnitOfMeasure reads "" and is treated as unset
            /// again.
            /// </summary>
            public void ResetUnitOfMeasure()
            {
                this.unitOfMeasureField = null;
            }
            public bool ShouldSerializeIsSerialized()
            {
                return this.isSerializedField != null;
            }

            /// <summary>
            /// After this, IsSerialized reads false and ShouldSerializeIsSerialized returns false
            /// until a value is assigned.
            /// </summary>
            public void ResetIsSerialized()
            {
                this.isSerializedField = null;
            }
            public bool ShouldSerializeIsNLag()
            {
                return this.isNLagField != null;
            }

            public void ResetIsNLag()
            {
                this.isNLagField = null;
            }
        }
    }
}
