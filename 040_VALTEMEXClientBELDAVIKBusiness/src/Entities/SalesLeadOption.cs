using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// One product or service offered on a sales lead, stored inside SalesLeadDetails; Selected
    /// tells whether the technician ticked it.
    /// </summary>
    [DataContract]
    public sealed class SalesLeadOption
    {
        public SalesLeadOption()
        {
        }

        public SalesLeadOption(ISalesLeadProduct product)
        {
            Code = product.Code;
            Description = product.Description;
        }

        public SalesLeadOption(ISalesLeadServiceType serviceType)
        {
            Code = serviceType.Code;
            Description = serviceType.Description;
        }

        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool Selected { get; set; }
    }
}
