/*
 * Serializable data contract for one spare part listed on a sales lead. It holds a part number, a
 * description and an integer quantity that defaults to 0.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [DataContract]
    public class SalesLeadSpareParts
    {
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int Quantity { get; set; }
    }
    
}
