namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.Legacy
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.210.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ServiceDocumentConfiguration", Namespace="", AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ServiceDocumentConfiguration", Namespace="", IsNullable=false)]
    public class ServiceDocumentConfiguration {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private TranslationFileType[] _commonTranslations;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private TranslationFileType[] _wizardTranslations;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private TranslationFileType[] _translations;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ServiceDocumentDefinition", Namespace="")]
        public ServiceDocumentDefinitionType ServiceDocumentDefinition { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("CommonTranslations", Namespace="")]
        [System.Xml.Serialization.XmlArrayItemAttribute("TranslationFile", Namespace="")]
        public TranslationFileType[] CommonTranslations {
            get {
                return this._commonTranslations;
            }
            set {
                this._commonTranslations = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("WizardTranslations", Namespace="")]
        [System.Xml.Serialization.XmlArrayItemAttribute("TranslationFile", Namespace="")]
        public TranslationFileType[] WizardTranslations {
            get {
                return this._wizardTranslations;
            }
            set {
                this._wizardTranslations = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("Translations", Namespace="")]
        [System.Xml.Serialization.XmlArrayItemAttribute("TranslationFile", Namespace="")]
        public TranslationFileType[] Translations {
            get {
                return this._translations;
            }
            set {
                this._translations = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ReportData", Namespace="")]
        public ReportDataType ReportData { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.210.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ServiceDocumentDefinitionType", Namespace="", AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServiceDocumentDefinitionType {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AllowMultipleDevices", Namespace="")]
        public bool AllowMultipleDevices { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PrintoutVersion", Namespace="")]
        public string PrintoutVersion { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ReportVersion", Namespace="")]
        public string ReportVersion { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ReportName", Namespace="")]
        public string ReportName { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UITemplate", Namespace="")]
        public FileType UITemplate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UITemplateV2", Namespace="")]
        public FileType UITemplateV2 { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ReportTemplate", Namespace="")]
        public FileType ReportTemplate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DocumentTemplate", Namespace="")]
        public FileType DocumentTemplate { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.210.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("TemplateType", Namespace="")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FileType {

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("Version", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Version { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("TranslationFileType", Namespace="")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TranslationFileType {

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("Language", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Language { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("Version", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Version { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.210.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ReportDataType", Namespace="", AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReportDataType {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DataFile", Namespace="")]
        public FileType DataFile { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SchemaFile", Namespace="")]
        public FileType SchemaFile { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OutputSchemaFile", Namespace="")]
        public FileType OutputSchemaFile { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TranformationFile", Namespace="")]
        public FileType TranformationFile { get; set; }
    }
}
