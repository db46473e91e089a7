/*
 * Defines a protobuf-net message whose only field, tag 1, is a repeated list of nested Result
 * records. Each Result carries a code, a deletion flag, a sequence number, name and provider
 * strings, a long server id and three optional strings. Both the outer message and each Result
 * implement IExtensible, so wire fields with tags the contract does not declare are held in
 * extensionData and written back out on reserialization instead of being dropped. For
 * CoverPageDoc, CsaDoc and Address, the getter, ShouldSerialize and Reset members share a nullable
 * backing field: null means unset and is omitted from output, while readers still see a string.
 */
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class SalesOrg : IExtensible
    {
        /// <summary>
        /// Stays null until Extensible.GetExtensionObject is called with createIfMissing true, so
        /// messages without unknown fields carry no extension store.
        /// </summary>
        private IExtension extensionData;

        /// <summary>
        /// Implemented explicitly, so the extension store is reached only through the IExtensible
        /// interface, not as a public member.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Created with the object and has no setter, so it is never null. Deserialization appends
        /// decoded Result entries to this existing list.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<SalesOrg.Result> Results { get; } =
            new System.Collections.Generic.List<SalesOrg.Result>();

        [ProtoContract]
        public class Result :IExtensible
        {
            private IExtension extensionData;

            private bool deletedField;

            private string nameField = "";

            private int sequenceNumberField;

            private string serviceProviderIdField = "";

            private string salesOrgCommonNameField = "";

            private string serviceProviderBusinessGroup = "";

            private long salesOrgServerId;

            private string coverPageDoc;

            private string csaDoc;

            private string addressField;

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
            }

            /// <summary>
            /// The default of "" matches the initializer, so protobuf-net treats an empty Code as
            /// the default value and can leave it out when writing.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(1)]
            public string Code { get; set; } = "";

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
            /// Unlike CoverPageDoc, CsaDoc and Address, Name has no null fallback, so assigning
            /// null makes the getter return null.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(7)]
            public string Name
            {
                get { return this.nameField; }
                set
                {
                    this.nameField = value;
                }
            }

            [ProtoMember(3)]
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

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(8)]
            public string ServiceProviderId
            {
                get
                {
                    return this.serviceProviderIdField;
                }
                set
                {
                    this.serviceProviderIdField = value;
                }
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(9)]
            public string SalesOrgCommonName
            {
                get
                {
                    return this.salesOrgCommonNameField;
                }
                set
                {
                    this.salesOrgCommonNameField = value;
                }
            }

            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(10)]
            public string ServiceProviderBusinessGroup
            {
                get
                {
                    return this.serviceProviderBusinessGroup;
                }
                set
                {
                    this.serviceProviderBusinessGroup = value;
                }
            }

            [ProtoMember(4)]
            public long SalesOrgServerId
            {
                get
                {
                    return this.salesOrgServerId;
                }
                set
                {
                    this.salesOrgServerId = value;
                }
            }

            /// <summary>
            /// For example, a new Result has coverPageDoc null, so CoverPageDoc reads "" and
            /// ShouldSerializeCoverPageDoc returns false. After CoverPageDoc = "x" it returns true.
            /// ResetCoverPageDoc brings back the null, unset state.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(5)]
            public string CoverPageDoc
            {
                get
                {
                    return this.coverPageDoc ?? "";
                }
                set
                {
                    this.coverPageDoc = value;
                }
            }

            /// <summary>
            /// protobuf-net finds this method by the ShouldSerialize-plus-member-name convention
            /// and checks it before writing CoverPageDoc, so renaming either side breaks the
            /// pairing.
            /// </summary>
            public bool ShouldSerializeCoverPageDoc()
            {
                return this.coverPageDoc != null;
            }

            public void ResetCoverPageDoc()
            {
                this.coverPageDoc = null;
            }

            /// <summary>
            /// Uses the same null-means-unset scheme as CoverPageDoc, on tag 6.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(6)]
            public string CsaDoc {
                get  { return csaDoc ?? ""; }
                set { csaDoc = value; }
            }

            public bool ShouldSerializeCsaDoc()
            {
                return csaDoc != null;
            }

            public void ResetCsaDoc()
            {
                csaDoc = null;
            }

            /// <summary>
            /// Address has the highest tag, 11. New members need tags not already used in Result.
            /// </summary>
            [System.ComponentModel.DefaultValueAttribute("")]
            [ProtoMember(11)]
            public string Address
            {
                get { return addressField ?? ""; }
                set { addressField = value; }
            }

            public bool ShouldSerializeAddress()
            {
                return addressField != null;
            }

            public void ResetAddress()
            {
                addressField = null;
            }
        }
    }
}
