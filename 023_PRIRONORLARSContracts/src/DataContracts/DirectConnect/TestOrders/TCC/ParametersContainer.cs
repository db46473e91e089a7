/*
 * Collects the repeated param elements of a param-list, with no extra wrapper element.
 */
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    public class ParametersContainer
    {
        [XmlElement("param")]
        public Parameter[] Collection { get; set; }
    }
}
