/*
 * An item category lookup entry with a code, an int order number and a deletion flag.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ItemCategory
    {
        [DataMember]
        public string Code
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
        public int SequenceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so every category is either post-paid or not, and false when never set.
        /// </summary>
        [DataMember]
        public bool IsPostPaid
        {
            get;
            set;
        }
    }
}
