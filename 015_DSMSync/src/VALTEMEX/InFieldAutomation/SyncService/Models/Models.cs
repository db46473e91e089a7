/*
 * Defines protobuf-net message contracts for the sync service, where each property's ProtoMember
 * number, not its name, fixes its place in the encoded bytes. Many top-level types wrap a repeated
 * field 1 named Results, holding either a nested Result class or a separate row class, and those
 * rows mostly carry a code, a sequence number and a deleted flag. Every contract implements
 * IExtensible, so fields it does not declare are kept in a lazily created extension object and
 * written back out on the next serialization. The contact-change types nest lists of further
 * messages, and the contract types form a four-level tree ending at individual objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    #region CountryLocalization

    /// <summary>
    /// Wrapper whose only declared field is the repeated list of nested Result rows; an encoded
    /// message with no rows deserializes to an instance with an empty Results list.
    /// </summary>
    [ProtoContract]
    public class CountryLocalization : IExtensible
    {
        /// <summary>
        /// Holds wire fields whose numbers this class does not declare; it stays null until
        /// GetExtensionObject is called with createIfMissing true, so a message without unknown
        /// fields gets no extension storage.
        /// </summary>
        private IExtension __pbn__extensionData;
        /// <summary>
        /// protobuf-net calls this explicit interface member to get a store for unknown fields
        /// while reading and to write them back while serializing, which is how unknown fields
        /// survive a read-modify-write cycle.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Get-only list created up front: deserialization appends each field-1 entry to it, so it
        /// is never null, and reading into an existing instance adds to rows already present.
        /// </summary>
        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        /// <summary>
        /// Each wrapper below declares its own nested Result, so C# code must qualify it, as in
        /// CountryLocalization.Result, to pick the right one.
        /// </summary>
        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// DefaultValue("") matches the initializer, so an empty Code is left off the wire and
            /// a message lacking field 1 reads back as "" rather than null.
            /// </summary>
            [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
            /// <summary>
            /// false is the implicit default for a bool, so only rows with Deleted true write field
            /// 2; a reader that sees no field 2 keeps false.
            /// </summary>
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            /// <summary>
            /// No DefaultValue is given, but protobuf-net treats 0 as the implicit default for int,
            /// so a sequence number of 0 is not written and reads back as 0.
            /// </summary>
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            /// <summary>
            /// Field 5 is not declared, so numbering jumps from 4 to 6; a field 5 arriving on the
            /// wire lands in the extension data instead of any property.
            /// </summary>
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
        }
    }

    #endregion

    #region Country

    /// <summary>
    /// Same wrapper shape, but Result numbers its fields 1 to 3 consecutively with no deleted flag,
    /// so field 2 means Description here and Deleted in CountryLocalization.Result.
    /// </summary>
    [ProtoContract]
    public class Country : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Repeated field 1; as with the other wrappers, rows are appended in wire order during
        /// deserialization.
        /// </summary>
        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1), DefaultValue("")] public string Code { get; set; } = "";
            [ProtoMember(2), DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(3)] public int SequenceNumber { get; set; }
        }
    }

    #endregion

    #region EnvironmentalFactorLocalization

    /// <summary>
    /// Row declared at top level instead of nested; its numbers and types (1 to 4 and 6, no 5)
    /// match CountryLocalization.Result exactly, so the same bytes parse into either class.
    /// </summary>
    [ProtoContract]
    public class EnvironmentalFactorLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
        [ProtoMember(2)] public bool Deleted { get; set; } = false;
        [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
        [ProtoMember(4)] public int SequenceNumber { get; set; }
        [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
    }

    /// <summary>
    /// Plural wrapper that replaces the nested Result pattern; its repeated field 1 holds
    /// EnvironmentalFactorLocalization rows.
    /// </summary>
    [ProtoContract]
    public class EnvironmentalFactorLocalizations : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Each entry is an embedded EnvironmentalFactorLocalization message, carrying its own
        /// extension data.
        /// </summary>
        [ProtoMember(1)]
        public List<EnvironmentalFactorLocalization> Results { get; } = new List<EnvironmentalFactorLocalization>();
    }

    #endregion

    #region EnvironmentalFactor

    /// <summary>
    /// Field order differs from the localization rows: SequenceNumber is field 2 and Deleted is
    /// field 3, so bytes encoded for one of those classes do not map onto this one.
    /// </summary>
    [ProtoContract]
    public class EnvironmentalFactor : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
        [ProtoMember(2)] public int SequenceNumber { get; set; }
        [ProtoMember(3)] public bool Deleted { get; set; } = false;
    }

    /// <summary>
    /// Wrapper for a repeated list of EnvironmentalFactor rows at field 1.
    /// </summary>
    [ProtoContract]
    public class EnvironmentalFactors : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<EnvironmentalFactor> Results { get; } = new List<EnvironmentalFactor>();
    }

    #endregion

    #region DeviceEnvironmentalFactor

    /// <summary>
    /// Pairs an environmental factor code with a device id; DeviceId is a 64-bit long, and like the
    /// other numeric fields a value of 0 is not written.
    /// </summary>
    [ProtoContract]
    public class DeviceEnvironmentalFactor : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1),DefaultValue("")] public string EnvironmentalFactorCode { get; set; } = "";
        [ProtoMember(2)] public long DeviceId { get; set; }
        [ProtoMember(3)] public int SequenceNumber { get; set; }
        [ProtoMember(4)] public bool Deleted { get; set; } = false;
    }

    /// <summary>
    /// Wrapper for a repeated list of DeviceEnvironmentalFactor rows at field 1.
    /// </summary>
    [ProtoContract]
    public class DeviceEnvironmentalFactors : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<DeviceEnvironmentalFactor> Results { get; } = new List<DeviceEnvironmentalFactor>();
    }

    #endregion

    #region SimpleLocalization

    /// <summary>
    /// Follows CountryLocalization.Result's layout but fills field 5 with a two-letter language
    /// code beside the three-letter code at field 6.
    /// </summary>
    [ProtoContract]
    public class SimpleLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            /// <summary>
            /// Both language codes default to "", so a row may carry either, both or neither
            /// without any check here.
            /// </summary>
            [ProtoMember(5),DefaultValue("")] public string TwoLetterLanguageCode { get; set; } = "";
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
        }
    }

    #endregion

    #region SimpleLocalizationWithEntityCode

    /// <summary>
    /// Field 4 carries LocalizedEntityCode, which pushes SequenceNumber to field 5; copying between
    /// this and SimpleLocalization must go by property, not by field number.
    /// </summary>
    [ProtoContract]
    public class SimpleLocalizationWithEntityCode : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            /// <summary>
            /// Taking field 4 here is what shifts SequenceNumber to 5 while ThreeLetterLanguageCode
            /// stays at 6.
            /// </summary>
            [ProtoMember(4),DefaultValue("")] public string LocalizedEntityCode { get; set; } = "";
            [ProtoMember(5)] public int SequenceNumber { get; set; }
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
        }
    }

    #endregion

    #region AttachmentTypeLocalization

    /// <summary>
    /// Seven consecutive fields: Source takes field 5, which moves the two- and three-letter
    /// language codes to 6 and 7, one place later than in SimpleLocalization.
    /// </summary>
    [ProtoContract]
    public class AttachmentTypeLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string Code { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            /// <summary>
            /// An empty Source is omitted from the wire like the other string fields.
            /// </summary>
            [ProtoMember(5),DefaultValue("")] public string Source { get; set; } = "";
            [ProtoMember(6),DefaultValue("")] public string TwoLetterLanguageCode { get; set; } = "";
            [ProtoMember(7),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
        }
    }

    #endregion

    #region StateProvinceLocalization

    /// <summary>
    /// Rows are identified by CountryCode at field 1 together with StateProvinceCode at field 5
    /// rather than by a single Code.
    /// </summary>
    [ProtoContract]
    public class StateProvinceLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// Field 1 here is a country code, while field 1 in most other rows is the row's own
            /// code.
            /// </summary>
            [ProtoMember(1),DefaultValue("")] public string CountryCode { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            [ProtoMember(5),DefaultValue("")] public string StateProvinceCode { get; set; } = "";
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
        }
    }

    #endregion

    #region LegalVerificationActionLocalization

    /// <summary>
    /// Fields 1 to 7 match the option localization below in number and type, which only adds field
    /// 8; an option message read into this class keeps field 8 in its extension data.
    /// </summary>
    [ProtoContract]
    public class LegalVerificationActionLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string LegalVerificationAction { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            [ProtoMember(5),DefaultValue("")] public string TwoLetterLanguageCode { get; set; } = "";
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
            /// <summary>
            /// SalesOrgCode is the last field of this row, so the row holds a sales-organization
            /// code in addition to the action and language codes.
            /// </summary>
            [ProtoMember(7),DefaultValue("")] public string SalesOrgCode { get; set; } = "";
        }
    }

    #endregion

    #region LegalVerificationActionOptionLocalization

    /// <summary>
    /// Adds LegalVerificationActionOption at field 8 to the same seven fields as the action
    /// localization.
    /// </summary>
    [ProtoContract]
    public class LegalVerificationActionOptionLocalization : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string LegalVerificationAction { get; set; } = "";
            [ProtoMember(2)] public bool Deleted { get; set; } = false;
            [ProtoMember(3),DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(4)] public int SequenceNumber { get; set; }
            [ProtoMember(5),DefaultValue("")] public string TwoLetterLanguageCode { get; set; } = "";
            [ProtoMember(6),DefaultValue("")] public string ThreeLetterLanguageCode { get; set; } = "";
            [ProtoMember(7),DefaultValue("")] public string SalesOrgCode { get; set; } = "";
            [ProtoMember(8),DefaultValue("")] public string LegalVerificationActionOption { get; set; } = "";
        }
    }

    #endregion

    #region ContactChange

    /// <summary>
    /// A single contact edit rather than a Results wrapper: thirteen fields, all strings except
    /// Functions at field 10, which is a repeated embedded SimpleEntity.Result message.
    /// </summary>
    [ProtoContract]
    public class ContactChange : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1),DefaultValue("")] public string ContactID { get; set; } = "";
        [ProtoMember(2),DefaultValue("")] public string WorkAddressId { get; set; } = "";
        [ProtoMember(3),DefaultValue("")] public string ContactFirstName { get; set; } = "";
        [ProtoMember(4),DefaultValue("")] public string ContactLastName { get; set; } = "";
        [ProtoMember(5),DefaultValue("")] public string ContactPhone { get; set; } = "";
        [ProtoMember(6),DefaultValue("")] public string ContactJobTitle { get; set; } = "";
        [ProtoMember(7),DefaultValue("")] public string ContactEmail { get; set; } = "";
        [ProtoMember(8),DefaultValue("")] public string Language { get; set; } = "";
        [ProtoMember(9),DefaultValue("")] public string AssignmentNumber { get; set; } = "";
        /// <summary>
        /// Get-only, so incoming field-10 entries are appended; sending no functions means leaving
        /// the list empty.
        /// </summary>
        [ProtoMember(10)] public List<SimpleEntity.Result> Functions { get; } = new List<SimpleEntity.Result>();
        /// <summary>
        /// Numbered 11, after Functions; this per-contact value is distinct from the
        /// TechnicianNumber on Request.
        /// </summary>
        [ProtoMember(11),DefaultValue("")] public string TechnicianNumber { get; set; } = "";
        [ProtoMember(12),DefaultValue("")] public string GenderCode { get; set; } = "";
        [ProtoMember(13), DefaultValue("")] public string ContactTitle { get; set; } = "";

        /// <summary>
        /// Batches any number of ContactChange messages in field 1 with one TechnicianNumber in
        /// field 2; each change is written as an embedded message including its own extension data.
        /// </summary>
        [ProtoContract]
        public class Request : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// Get-only list; an empty list writes nothing for field 1.
            /// </summary>
            [ProtoMember(1)] public List<ContactChange> ContactChanges { get; } = new List<ContactChange>();
            [ProtoMember(2), DefaultValue("")] public string TechnicianNumber { get; set; } = "";
		}

    }

    /// <summary>
    /// Carries only a technician number at field 1; an empty number writes nothing, so the encoded
    /// reply can be zero bytes long.
    /// </summary>
    [ProtoContract]
    public class ContactChangeReply : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1), DefaultValue("")] public string TechnicianNumber { get; set; } = "";
    }

    /// <summary>
    /// Same single-field layout as ContactChangeReply, so equal numbers encode to identical bytes
    /// and only the type the caller deserializes into tells them apart.
    /// </summary>
    [ProtoContract]
    public class AssignmentReply : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1),DefaultValue("")] public string TechnicianNumber { get; set; } = "";
    }

    #endregion

    #region Contract

    /// <summary>
    /// Root of a four-level tree: Results holds Result rows, each row holds ServicePlans, each plan
    /// holds SSTs, and each of those holds IObjects, every level being a repeated embedded message
    /// in a get-only list.
    /// </summary>
    [ProtoContract]
    public class Contract : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)] public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string AssignmentId { get; set; } = "";
            [ProtoMember(2),DefaultValue("")] public string ContractId { get; set; } = "";
            /// <summary>
            /// Plans are nested per result, so the same plan type can appear under several
            /// assignments with no link between them.
            /// </summary>
            [ProtoMember(3)] public List<ContractServicePlan> ServicePlans { get; } = new List<ContractServicePlan>();
        }

        [ProtoContract]
        public class ContractServicePlan : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string LineItemId { get; set; } = "";
            /// <summary>
            /// Plain int without DefaultValue: a frequency of 0 is not written and reads back as 0,
            /// the same as a missing value.
            /// </summary>
            [ProtoMember(2)] public int Frequency { get; set; } 
            /// <summary>
            /// DataFormat.WellKnown writes each date as a google.protobuf.Timestamp message instead
            /// of protobuf-net's own DateTime encoding, so any other reader must expect the
            /// Timestamp layout.
            /// </summary>
            [ProtoMember(3, DataFormat = DataFormat.WellKnown)] public List<DateTime?> TargetDates { get; } = new List<DateTime?>();
            /// <summary>
            /// Repeated field 4 holding the service sub-type level of the tree.
            /// </summary>
            [ProtoMember(4)] public List<ContractServiceSubType> SSTs { get; } = new List<ContractServiceSubType>();
        }

        [ProtoContract]
        public class ContractServiceSubType : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1), DefaultValue("")] public string SSTCode { get; set; } = "";
            [ProtoMember(2), DefaultValue("")] public string Description { get; set; } = "";
            [ProtoMember(3), DefaultValue("")] public string ItemCategory { get; set; } = "";
            /// <summary>
            /// Repeated field 4 holding the object level, the leaves of the tree.
            /// </summary>
            [ProtoMember(4)] public List<ContractServiceIObject> IObjects { get; } = new List<ContractServiceIObject>();
        }

        /// <summary>
        /// Leaf of the tree; it repeats a LineItemId string at field 4 that also appears on
        /// ContractServicePlan at field 1, and these classes do not link the two values.
        /// </summary>
        [ProtoContract]
        public class ContractServiceIObject : IExtensible
        {
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [ProtoMember(1),DefaultValue("")] public string IObjectId { get; set; } = "";
            [ProtoMember(2),DefaultValue("")] public string SerialNumber { get; set; } = "";
            [ProtoMember(3),DefaultValue("")] public string InsuranceIndicator { get; set; } = "";
            [ProtoMember(4),DefaultValue("")] public string LineItemId { get; set; } = "";
        }
    }

    #endregion
}
