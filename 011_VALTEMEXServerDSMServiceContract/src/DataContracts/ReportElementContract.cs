/*
 * Holds one report value with the codes and names of its group, area and field, plus a file name;
 * every member is a string auto-property with no logic or validation, and each is serialized by
 * data contract.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    /// <summary>
    /// Represents a ReportElementContract entity from the Database.
    /// </summary>
    [DataContract, Serializable]
    public class ReportElementContract
    {

        [DataMember]
        public String GroupCode
        {
            get;
            set;
        }

        [DataMember]
        public String GroupName
        {
            get;
            set;
        }

        [DataMember]
        public String AreaCode
        {
            get;
            set;
        }

        [DataMember]
        public String AreaName
        {
            get;
            set;
        }

        [DataMember]
        public String FieldCode
        {
            get;
            set;
        }

        [DataMember]
        public String FieldName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as a string whatever the field's kind, so callers format and parse it themselves.
        /// </summary>
        [DataMember]
        public String FieldValue
        {
            get;
            set;
        }

        [DataMember]
        public String FileName
        {
            get;
            set;
        }

    }
}
