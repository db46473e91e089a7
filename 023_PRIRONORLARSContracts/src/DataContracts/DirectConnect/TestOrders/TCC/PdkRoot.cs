/*
 * Root of a pdk-db XML document; deserializing starts here and descends through resources into
 * records.
 */
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    [XmlRoot("pdk-db")]
    public class PdkRoot
    {
        [XmlElement("resources")]
        public ResourcesContainer Resources { get; set; }
    }
}
