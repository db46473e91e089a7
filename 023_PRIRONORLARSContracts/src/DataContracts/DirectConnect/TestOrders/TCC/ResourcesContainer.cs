/*
 * Holds the record elements listed directly under a pdk-db resources element.
 */
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    public class ResourcesContainer
    {
        [XmlElement("record")]
        public Record[] Records { get; set; }
    }
}
