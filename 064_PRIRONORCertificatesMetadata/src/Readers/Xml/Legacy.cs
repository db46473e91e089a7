using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Metadata.Readers.Xml
{
    [GeneratedCodeAttribute("xsd", "4.8.3928.0"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class Header
    {
        private System.DateTime dateGeneratedField;
        private string technicianIDField;
        private string technicianNameField;
        private string certificateIDField;
        private string serviceDocumentTypeField;
        private string serviceToolField;
        private string documentLanguageField;
        private string dSMVersionField;
        private string docGenVersionField;
        private string formVersionField;

        [XmlElement(DataType = "date")]
        public System.DateTime DateGenerated
        {
            get
            {
                return this.dateGeneratedField;
            }
            set
            {
                this.dateGeneratedField = value;
            }
        }

        public string TechnicianID
        {
            get
            {
                return this.technicianIDField;
            }
            set
            {
                this.technicianIDField = value;
            }
        }

        public string TechnicianName
        {
            get
            {
                return this.technicianNameField;
            }
            set
            {
                this.technicianNameField = value;
            }
        }

        public string CertificateID
        {
            get
            {
                return this.certificateIDField;
            }
            set
            {
                this.certificateIDField = value;
            }
        }

        public string ServiceDocumentType
        {
            get
            {
                return this.serviceDocumentTypeField;
            }
            set
            {
                this.serviceDocumentTypeField = value;
            }
        }

        public string ServiceTool
        {
            get
            {
                return this.serviceToolField;
            }
            set
            {
                this.serviceToolField = value;
            }
        }

        public string DocumentLanguage
        {
            get
            {
                return this.documentLanguageField;
            }
            set
            {
                this.documentLanguageField = value;
            }
        }

        public string DSMVersion
        {
            get
            {
                return this.dSMVersionField;
            }
            set
            {
                this.dSMVersionField = value;
            }
        }

        public string DocGenVersion
        {
            get
            {
                return this.docGenVersionField;
            }
            set
            {
                this.docGenVersionField = value;
            }
        }

        public string FormVersion
        {
            get
            {
                return this.formVersionField;
            }
            set
            {
                this.formVersionField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.8.3928.0"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ServiceProvider
    {
        private string idField;
        private string reportAddressTitleField;
        private string reportAddress1Field;
        private string reportAddress2Field;
        private string reportAddress3Field;
        private string reportAddress4Field;

        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string ReportAddressTitle
        {
            get
            {
                return this.reportAddressTitleField;
            }
            set
            {
                this.reportAddressTitleField = value;
            }
        }

        public string ReportAddress1
        {
            get
            {
                return this.reportAddress1Field;
            }
            set
            {
                this.reportAddress1Field = value;
            }
        }

        public string ReportAddress2
        {
            get
            {
                return this.reportAddress2Field;
            }
            set
            {
                this.reportAddress2Field = value;
            }
        }

        public string ReportAddress3
        {
            get
            {
                return this.reportAddress3Field;
            }
            set
            {
                this.reportAddress3Field = value;
            }
        }

        public string ReportAddress4
        {
            get
            {
                return this.reportAddress4Field;
            }
            set
            {
                this.reportAddress4Field = value;
            }
        }
    }
}
