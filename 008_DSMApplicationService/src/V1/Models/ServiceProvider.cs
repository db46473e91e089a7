/*
 * Holds a service provider's id, name, three address lines and phone number as a serializable data
 * contract. It contains no lookup logic.
 */
namespace DSMApplication.Service.V1.Models
{
    using System.Runtime.Serialization;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

    [DataContract]
    public class ServiceProvider
    {
        [DataMember]
        public string ServiceProviderId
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
        public string Address1
        {
            get;
            set;
        }

        [DataMember]
        public string Address2
        {
            get;
            set;
        }

        [DataMember]
        public string Address3
        {
            get;
            set;
        }

        [DataMember]
        public string Phone
        {
            get;
            set;
        }

        /// <summary>
        /// All six properties start as empty strings, so a provider that was never filled still
        /// serializes with empty values rather than nulls.
        /// </summary>
        public ServiceProvider()
        {
            ServiceProviderId = "";
            Name = "";
            Address1 = "";
            Address2 = "";
            Address3 = "";
            Phone = "";
        }
    }
}
