/*
 * A named legal verification action scoped to a sales organisation code, with a long sequence
 * number and a deletion flag.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class LegalVerificationAction
    {
        /// <summary>
        /// Together with Name, this forms the pair that the localization and option contracts
        /// repeat as strings.
        /// </summary>
        [DataMember]
        public string SalesOrgCode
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
        public string Name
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
