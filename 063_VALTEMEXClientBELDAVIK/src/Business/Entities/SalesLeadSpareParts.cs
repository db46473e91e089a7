/*
 * Data contract line for one spare part: part number, description and an int quantity that
 * defaults to 0.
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
