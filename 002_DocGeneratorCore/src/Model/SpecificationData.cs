/*
 * Stores a device's specification values as key/value items and keeps them as XML in a
 * Specification record through the ARM service. Each Load overload takes or fetches a record,
 * deserializes its Data into a new SpecificationData, rebinds it to the device id and document
 * name, and sets ShouldUse when the record has a nonzero Id. Save writes the items back into
 * Specification.Data and sends the record only when at least one item is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DocGenerator.Core.Common;
using DocGenerator.Core.Service;
using DocGenerator.Core.Service.ArmService;
using System.Xml.Serialization;
using System.Xml;

namespace DocGenerator.Core.Model
{
    [Serializable]
    public class SpecificationDataItem
    {
        [XmlElement]
        public string Key { get; set; }
        [XmlElement]
        public string Value { get; set; }
    }
    /// <summary>
    /// Serialized under the element name DocGeneratorSpecificationData, so stored Data must use
    /// that name to deserialize.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "DocGeneratorSpecificationData")]
    public class SpecificationData
    {

        private static IServiceClientFactory _serviceClient;
        /// <summary>
        /// Excluded from the XML, so each Load recomputes it.
        /// </summary>
        [XmlIgnore]
        public bool ShouldUse { get; set; }

        public Specification Specification { get; set; }

        public List<SpecificationDataItem> SpecificationItems { get; set; }

        public static IServiceClientFactory ServiceClient
        {
            get
            {
                return _serviceClient ?? (_serviceClient = Proxy.Current.Get<IServiceClientFactory>());
            }
        }

        public SpecificationData()
        {
            SpecificationItems = new List<SpecificationDataItem>();
        }

        public void InitSpecification(long deviceId, string certificate)
        {
            Specification = new Specification();
            Specification.DeviceId = deviceId;
            Specification.Certificate = certificate;
        }


        /// <summary>
        /// Loads from Service.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="docName">Name of the document.</param>
        /// <returns></returns>
        public static SpecificationData Load(DocGeneratorDevice device, string docName)
        {
            Specification spec;
            SpecificationData data;

            using (var service = ServiceClient.GetArmServiceClient())
            {
                spec = service.Service.GetSpecification(device.DeviceId, docName, null);
            }

            // If the record is missing, or its Data fails to load or deserialize, a new empty
            // record and item list are used instead.
            if (spec != null)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(spec.Data);
                    data = doc.Deserialize<SpecificationData>();
                }
                catch (Exception)
                {
                    spec = new Specification();
                    data = new SpecificationData();
                }
            }
            else
            {
                spec = new Specification();
                data = new SpecificationData();
            }

            // Rebinding after deserialization ties the record to this device and document.
            // Certificate receives the document name.
            spec.DeviceId = device.DeviceId;
            spec.Certificate = docName;
            data.Specification = spec;
            // True only for a record that already has a nonzero Id.
            data.ShouldUse = spec.Id != 0;

            return data;
        }

        /// <summary>
        /// Loads the specified specification.
        /// </summary>
        /// <param name="specification">The specification.</param>
        /// <returns></returns>
        public static SpecificationData Load(Specification specification, long deviceId, string documentName)
        {
            // There is no fallback here, so malformed Data throws, unlike the service overload.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(specification.Data);
            SpecificationData data = doc.Deserialize<SpecificationData>();
            specification.DeviceId = deviceId;
            specification.Certificate = documentName;
            data.Specification = specification;
            data.ShouldUse = specification.Id != 0;

            return data;
        }


        public string DocumentNumber { get; set; }
        /// <summary>
        /// Save self
        /// </summary>
        public void Save(string documentNumber)
        {
            // Set before serializing, so the document number is written into the saved XML.
            DocumentNumber = documentNumber;
            // An empty item list saves nothing and leaves any stored record unchanged.
            if (SpecificationItems.Count > 0)
            {
                Specification.Data = Serialize().InnerXml;
                using (var service = ServiceClient.GetArmServiceClient())
                {
                    service.Service.SaveSpecification(Specification);
                }
            }
        }

        private XmlDocument Serialize()
        {
            // Uses the runtime type, so the DocGeneratorSpecificationData type name applies.
            XmlSerializer ser = new XmlSerializer(this.GetType());
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                ser.Serialize(writer, this);
                XmlDocument document = new XmlDocument();
                document.LoadXml(sb.ToString());
                return document;
            }
        }
    }
}
