/*
 * Wraps the single nested record element inside one item of a parameter.
 */
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    public class Item
    {
        [XmlElement("record")]
        public Record Record { get; set; }
    }
}
