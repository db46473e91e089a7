/*
 * Defines a protobuf-net message holding a repeated list of nested Result option entries. Each
 * entry refers to a LegalVerificationAction by a plain string and adds a data type, a required
 * flag and an optional integer default. Only that integer tracks whether it was set apart from its
 * value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    [ProtoContract]
    public class LegalVerificationActionOption : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// The list is getter-only and pre-created, so deserialization appends into it. This Result
        /// is a separate type from LegalVerificationAction.Result despite the shared name.
        /// </summary>
        [ProtoMember(1)]
        public List<Result> Results { get; } = new List<Result>();

        [ProtoContract]
        public class Result : IExtensible
        {
            private IExtension __pbn__extensionData;
            /// <summary>
            /// Null means no default was set, which lets an explicit 0 be sent even though the
            /// getter reports 0 either way.
            /// </summary>
            private int? __pbn__DefaultValueParameter;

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

            [ProtoMember(5)]
            [DefaultValue("")]
            public string DataType { get; set; } = "";

            [ProtoMember(6)]
            public int DefaultValueParameter
            {
                get { return __pbn__DefaultValueParameter.GetValueOrDefault(); }
                set { __pbn__DefaultValueParameter = value; }
            }

            /// <summary>
            /// For example, a fresh instance returns 0 from the getter and false here. After
            /// DefaultValueParameter = 0, the getter still returns 0 but this returns true.
            /// ResetDefaultValueParameter brings it back to false.
            /// </summary>
            public bool ShouldSerializeDefaultValueParameter()
            {
                return __pbn__DefaultValueParameter.HasValue;
            }

            public void ResetDefaultValueParameter()
            {
                __pbn__DefaultValueParameter = null;
            }

            [ProtoMember(7)]
            [DefaultValue("")]
            public string LegalVerificationAction { get; set; } = "";

            [ProtoMember(8)]
            public bool Required { get; set; }
        }
    }
}
