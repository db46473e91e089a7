/*
 * One option of a legal verification action; it names its action and sales organisation by string
 * and gives the option's data type, whether it is required, and an optional default.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class LegalVerificationActionOption
    {
        [DataMember]
        public string DataType
        {
            get;
            set;
        }

        /// <summary>
        /// A nullable int whatever DataType says, so null means no default value was given.
        /// </summary>
        [DataMember]
        public int? DefaultValueParameter
        {
            get;
            set;
        }

        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public string LegalVerificationAction
        {
            get;
            set;
        }

        [DataMember]
        public string SalesOrgCode
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public bool Required
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }
    }
}
