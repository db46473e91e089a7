namespace PRIRONOR.Certificates.Metadata.Readers.Xml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class Accredidation {
        
        private string iSO9001Field;
        
        private string iSO9001YearField;
        
        private string iSO17025Field;

        /// <remarks/>
        public string ISO9001 {
            get {
                return this.iSO9001Field;
            }
            set {
                this.iSO9001Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ISO9001Year {
            get {
                return this.iSO9001YearField;
            }
            set {
                this.iSO9001YearField = value;
            }
        }
        
        /// <remarks/>
        public string ISO17025 {
            get {
                return this.iSO17025Field;
            }
            set {
                this.iSO17025Field = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class Device {
        
        private string serialNumberField;
        
        private string terminalSerialNumberField;
        
        private string terminalTypeField;
        
        private string modelTypeField;
        
        private string manufacturerField;
        
        private string modelNameField;
        
        private string configurationNameField;
        
        private string rangeTypeField;
        
        private string capacity1Field;
        
        private string capacity2Field;
        
        private string capacity3Field;
        
        private string capacity4Field;
        
        private string d1Field;
        
        private string d2Field;
        
        private string d3Field;
        
        private string d4Field;
        
        private string e1Field;
        
        private string e2Field;
        
        private string e3Field;
        
        private string e4Field;
        
        private string classField;
        
        private string unitOfMeasureField;
        
        private System.Xml.XmlElement serviceDataField;
        
        private string assetNumberField;
        
        private string descriptionField;
        
        private string locationField;

        /// <remarks/>
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string TerminalSerialNumber {
            get {
                return this.terminalSerialNumberField;
            }
            set {
                this.terminalSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string TerminalType {
            get {
                return this.terminalTypeField;
            }
            set {
                this.terminalTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ModelType {
            get {
                return this.modelTypeField;
            }
            set {
                this.modelTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string ModelName {
            get {
                return this.modelNameField;
            }
            set {
                this.modelNameField = value;
            }
        }
        
        /// <remarks/>
        public string ConfigurationName {
            get {
                return this.configurationNameField;
            }
            set {
                this.configurationNameField = value;
            }
        }
        
        /// <remarks/>
        public string RangeType {
            get {
                return this.rangeTypeField;
            }
            set {
                this.rangeTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Capacity1 {
            get {
                return this.capacity1Field;
            }
            set {
                this.capacity1Field = value;
            }
        }
        
        /// <remarks/>
        public string Capacity2 {
            get {
                return this.capacity2Field;
            }
            set {
                this.capacity2Field = value;
            }
        }
        
        /// <remarks/>
        public string Capacity3 {
            get {
                return this.capacity3Field;
            }
            set {
                this.capacity3Field = value;
            }
        }
        
        /// <remarks/>
        public string Capacity4 {
            get {
                return this.capacity4Field;
            }
            set {
                this.capacity4Field = value;
            }
        }
        
        /// <remarks/>
        public string D1 {
            get {
                return this.d1Field;
            }
            set {
                this.d1Field = value;
            }
        }
        
        /// <remarks/>
        public string D2 {
            get {
                return this.d2Field;
            }
            set {
                this.d2Field = value;
            }
        }
        
        /// <remarks/>
        public string D3 {
            get {
                return this.d3Field;
            }
            set {
                this.d3Field = value;
            }
        }
        
        /// <remarks/>
        public string D4 {
            get {
                return this.d4Field;
            }
            set {
                this.d4Field = value;
            }
        }
        
        /// <remarks/>
        public string E1 {
            get {
                return this.e1Field;
            }
            set {
                this.e1Field = value;
            }
        }
        
        /// <remarks/>
        public string E2 {
            get {
                return this.e2Field;
            }
            set {
                this.e2Field = value;
            }
        }
        
        /// <remarks/>
        public string E3 {
            get {
                return this.e3Field;
            }
            set {
                this.e3Field = value;
            }
        }
        
        /// <remarks/>
        public string E4 {
            get {
                return this.e4Field;
            }
            set {
                this.e4Field = value;
            }
        }
        
        /// <remarks/>
        public string Class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        public string UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        /// <remarks/>
        public System.Xml.XmlElement ServiceData {
            get {
                return this.serviceDataField;
            }
            set {
                this.serviceDataField = value;
            }
        }
        
        /// <remarks/>
        public string AssetNumber {
            get {
                return this.assetNumberField;
            }
            set {
                this.assetNumberField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Certificate", IsNullable=false)]
    public class Certificate {
        
        private Header headerField;
        
        private ServiceProvider serviceProviderField;
        
        private ServicesProvidedBy servicesProvidedByField;
        
        private Accredidation accredidationField;
        
        private Customer customerField;

        private System.Collections.Generic.List<Device> deviceField = new System.Collections.Generic.List<Device>();
        
        private ReportXml reportXmlField;

        /// <remarks/>
        public Header Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <remarks/>
        public ServiceProvider ServiceProvider {
            get {
                return this.serviceProviderField;
            }
            set {
                this.serviceProviderField = value;
            }
        }
        
        /// <remarks/>
        public ServicesProvidedBy ServicesProvidedBy {
            get {
                return this.servicesProvidedByField;
            }
            set {
                this.servicesProvidedByField = value;
            }
        }
        
        /// <remarks/>
        public Accredidation Accredidation {
            get {
                return this.accredidationField;
            }
            set {
                this.accredidationField = value;
            }
        }
        
        /// <remarks/>
        public Customer Customer {
            get {
                return this.customerField;
            }
            set {
                this.customerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public System.Collections.Generic.List<Device> Device {
            get {
                return this.deviceField;
            }
        }

        public PropertyBag ReportData { get; set; }

        /// <remarks/>
        public ReportXml ReportXml {
            get {
                return this.reportXmlField;
            }
            set {
                this.reportXmlField = value;
            }
        }
    }

    [System.Serializable]
    public class ReportXml : System.Xml.Serialization.IXmlSerializable
    {
        public const string ModelVersionAttributeName = "modelVersion";
        public const string ModelXmlNamespace = "http://www.mt.com/em/certificate";

        public string ModelVersion { get; private set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // Not implemented
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader == null) throw new System.ArgumentNullException(nameof(reader));

            while (reader.Read())
            {
                // If we've not read the ModelVersion yet or this is an element, try to find the modelVersion attribute
                if ((string.IsNullOrEmpty(ModelVersion)) || reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    var modelVersion = reader.GetAttribute(ModelVersionAttributeName, ModelXmlNamespace);
                    if (!string.IsNullOrEmpty(modelVersion))
                        ModelVersion = modelVersion;
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Not Implemented
        }
    }
}
