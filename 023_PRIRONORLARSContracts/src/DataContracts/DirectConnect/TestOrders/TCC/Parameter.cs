/*
 * Maps one param element: name, type and related descriptors as attributes, text content as Value,
 * and an optional nested record or repeated item elements. A parameter can therefore hold a plain
 * value, a structure or a list.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    public class Parameter
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("subtype")]
        public string SubType { get; set; }

        [XmlAttribute("sequenceType")]
        public string SequenceType { get; set; }

        [XmlAttribute("reflection")]
        public string Reflection { get; set; }

        [XmlText]
        public string Value { get; set; }

        [XmlElement("record")]
        public Record Record { get; set; }

        [XmlElement("item")]
        public Item[] Items { get; set; }
    }
}
