/*
 * Maps a record element to its type attribute and its param-list, whose parameters may in turn
 * nest further records.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    public class Record
    {
        [XmlAttribute("type")]
        public String Type { get; set; }

        [XmlElement("param-list")]
        public ParametersContainer Parameters { get; set; }
    }
}
