/*
 * Wraps one key and value string of a service document together with its document type, converted
 * by ToContract. A null entity leaves all three members null. The only constructor is internal, so
 * only code in this assembly creates instances.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ServiceDocumentData
    {
        [DataMember]
        public ServiceDocumentType ServiceDocumentType { get; set; }
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }

        internal ServiceDocumentData(IServiceDocumentData data)
        {
            if(data !=null)
            {
                ServiceDocumentType = data.ServiceDocumentType.ToContract();
                this.Key = data.Key;
                this.Value = data.Value;
            }
        }
    }
}
