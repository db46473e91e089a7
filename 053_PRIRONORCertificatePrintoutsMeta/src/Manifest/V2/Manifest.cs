namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://mt.com/em/CertificatePrintoutManifest/V2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://mt.com/em/CertificatePrintoutManifest/V2", IsNullable=false)]
    public partial class Manifest {
        
        private string nameField;
        
        private ManifestType[] certificateTypesField;
        
        private string contractVersionField;
        
        private string modelVersionField;
        
        private string printoutVersionField;
        
        private string entryAssemblyNameField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Type", IsNullable=false)]
        public ManifestType[] CertificateTypes {
            get {
                return this.certificateTypesField;
            }
            set {
                this.certificateTypesField = value;
            }
        }
        
        public string ContractVersion {
            get {
                return this.contractVersionField;
            }
            set {
                this.contractVersionField = value;
            }
        }
        
        public string ModelVersion {
            get {
                return this.modelVersionField;
            }
            set {
                this.modelVersionField = value;
            }
        }
        
        public string PrintoutVersion {
            get {
                return this.printoutVersionField;
            }
            set {
                this.printoutVersionField = value;
            }
        }

		public string EntryAssemblyName
		{
			get
			{
				return this.entryAssemblyNameField;
			}
			set
			{
				this.entryAssemblyNameField = value;
			}
		}
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://mt.com/em/CertificatePrintoutManifest/V2")]
    public partial class ManifestType {
        
        private string codeField;
        
        private string[] languagesField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string[] languages {
            get {
                return this.languagesField;
            }
            set {
                this.languagesField = value;
            }
        }
    }
}
