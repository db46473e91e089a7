/*
 * Declares a protobuf-net message whose tag 1 lists Result entries. Each entry carries plant,
 * storage location and part number strings, three ProtoDecimal quantities, a base unit of measure,
 * an int sequence number, and a nested repeated list (tag 9) of SparePartSerialNumber entries. A
 * SparePartSerialNumber pairs a part number and a serial number with a long sequence number. Every
 * level implements IExtensible, so unknown wire fields are preserved. Plant, StorageLocation,
 * BaseUoM and both SparePartSerialNumber strings use null as an unset marker: the getters return
 * "" for it, and the ShouldSerialize and Reset methods report and restore that state.
 */
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class SparePartInLocation : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Never null and has no setter, so deserialization appends Result entries to this list.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<Result> Results { get; } =
            new System.Collections.Generic.List<Result>();

        /// <summary>
        /// Used here as the element type of Result.SerialNumbers and nested in the outer class
        /// beside Result.
        /// </summary>
        [ProtoContract]
        public class SparePartSerialNumber : IExtensible
        {
            private IExtension extensionData;

            /// <summary>
            /// Has no initializer, so it starts null (unset), unlike Result.PartNumber, which
            /// starts as "".
            /// </summary>
            private string partNumberField;

            private string serialNumberField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string PartNumber
            {
                get { return this.partNumberField ?? ""; }
                set { this.partNumberField = value; }
            }

            public bool ShouldSerializePartNumber()
            {
                return this.partNumberField != null;
            }

            public void ResetPartNumber()
            {
                this.partNumberField = null;
            }

            /// <summary>
            /// An auto-property with no unset tracking, so 0 and never-set are indistinguishable.
            /// </summary>
            [ProtoMember(2)]
            public long SequenceNumber { get; set; }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(3)]
            public string SerialNumber
            {
                get { return this.serialNumberField ?? ""; }
                set { this.serialNumberField = value; }
            }

            public bool ShouldSerializeSerialNumber()
            {
                return this.serialNumberField != null;
            }

            public void ResetSerialNumber()
            {
                this.serialNumberField = null;
            }
        }

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension extensionData;

            /// <summary>
            /// Null marks Plant as unset. The getter hides this by returning "".
            /// </summary>
            private string plantField;

            private string storageLocationField;

            private int sequenceNumberField;

            /// <summary>
            /// The three quantity fields are passed through unchanged, with no fallback or
            /// ShouldSerialize pair, unlike the string members.
            /// </summary>
            private ProtoDecimal unrestrictedQtyField;

            private ProtoDecimal reservedQtyField;

            private ProtoDecimal qtyField;

            private string baseUoMField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            /// <summary>
            /// For example, a new Result reads Plant as "" and ShouldSerializePlant returns false.
            /// Setting Plant = "" makes it true even though the getter's output does not change.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string Plant
            {
                get {
                    return this.plantField ?? "";
                }

                set {
                    this.plantField = value;
                }
            }

            public bool ShouldSerializePlant()
            {
                return this.plantField != null;
            }

            public void ResetPlant()
            {
                this.plantField = null;
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(2)]
            public string StorageLocation
            {
                get {
                    return this.storageLocationField ?? "";
                }

                set {
                    this.storageLocationField = value;
                }
            }

            public bool ShouldSerializeStorageLocation()
            {
                return this.storageLocationField != null;
            }

            public void ResetStorageLocation()
            {
                this.storageLocationField = null;
            }

            /// <summary>
            /// An auto-property starting at "" with no unset tracking. Unlike Plant, assigning null
            /// makes the getter return null.
            /// </summary>
            [ProtoMember(3)]
            [System.ComponentModel.DefaultValueAttribute("")]
            public string PartNumber { get; set; } = "";

            [ProtoMember(4)]
            public ProtoDecimal UnrestrictedQty {
                get {
                    return this.unrestrictedQtyField;
                }
                set {
                    this.unrestrictedQtyField = value;
                }
            }

            [ProtoMember(5)]
            public ProtoDecimal ReservedQty {
                get {
                    return this.reservedQtyField;
                }
                set {
                    this.reservedQtyField = value;
                }
            }

            [ProtoMember(6)]
            public ProtoDecimal Quantity
            {
                get { return this.qtyField; }
                set { this.qtyField = value; }
            }

            [ProtoMember(7)]
            [System.ComponentModel.DefaultValueAttribute("")]
            public string BaseUoM {
                get { return this.baseUoMField ?? ""; }
                set { this.baseUoMField = value; }
            }

            public bool ShouldSerializeBaseUoM()
            {
                return this.baseUoMField != null;
            }

            /// <summary>
            /// Restores the null state, so BaseUoM reads "" and ShouldSerializeBaseUoM returns
            /// false.
            /// </summary>
            public void ResetBaseUoM()
            {
                this.baseUoMField = null;
            }

            /// <summary>
            /// Carries tag 8 even though its backing field is declared near the top. Only the tag
            /// decides where it sits on the wire.
            /// </summary>
            [ProtoMember(8)]
            public int SequenceNumber
            {
                get { return this.sequenceNumberField; }
                set { this.sequenceNumberField = value; }
            }

            /// <summary>
            /// Never null and has no setter. Deserialization appends each nested serial-number
            /// entry to this list.
            /// </summary>
            [ProtoMember(9)]
            public System.Collections.Generic.List<SparePartSerialNumber> SerialNumbers { get; } =
                new System.Collections.Generic.List<SparePartSerialNumber>();
        }
    }
}
