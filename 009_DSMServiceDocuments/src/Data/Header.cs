/*
 * Holds the header block of a service document as ten change-notifying string properties,
 * serialized as a Header element. None of the properties carries an XmlElement attribute, so XML
 * serialization uses each property name as the element name, and renaming a property changes the
 * XML.
 */
using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// Header section of a service document: when and by whom it was generated, which document and
    /// tool, in which language and with which versions. ServiceDocumentData.LoadDataForReportHeader
    /// fills it; the element names are those of the certificate XML.
    /// </summary>
    [XmlType("Header")]
    public class Header : PropertyNotificationObject
    {
        /// <summary>
        /// All values are strings and start null; nothing here checks or formats them.
        /// </summary>
        private string _dateGenerated;
        private string _technicianID;
        private string _technicianName;
        private string _certificateID;
        private string _serviceDocumentType;
        private string _serviceTool;
        private string _documentLanguage;
        private string _dSMVersion;
        private string _docGenVersion;
        private string _formVersion;

        /// <summary>
        /// Created through ServiceDocumentData (and by XmlSerializer).
        /// </summary>
        private Header()
        {
        }

        /// <summary>
        /// A string rather than a DateTime, so the text is written as it was set, with no date
        /// formatting applied here.
        /// </summary>
        public string DateGenerated
        {
            get => _dateGenerated;
            set => SetProperty(nameof(DateGenerated), ref _dateGenerated, value);
        }

        /// <summary>
        /// TechnicianID and TechnicianName are separate values; nothing here links one to the
        /// other.
        /// </summary>
        public string TechnicianID
        {
            get => _technicianID;
            set => SetProperty(nameof(TechnicianID), ref _technicianID, value);
        }

        public string TechnicianName
        {
            get => _technicianName;
            set => SetProperty(nameof(TechnicianName), ref _technicianName, value);
        }

        public string CertificateID
        {
            get => _certificateID;
            set => SetProperty(nameof(CertificateID), ref _certificateID, value);
        }

        public string ServiceDocumentType
        {
            get => _serviceDocumentType;
            set => SetProperty(nameof(ServiceDocumentType), ref _serviceDocumentType, value);
        }

        public string ServiceTool
        {
            get => _serviceTool;
            set => SetProperty(nameof(ServiceTool), ref _serviceTool, value);
        }

        /// <summary>
        /// DocumentLanguage is stored as text, with no check against a list of languages.
        /// </summary>
        public string DocumentLanguage
        {
            get => _documentLanguage;
            set => SetProperty(nameof(DocumentLanguage), ref _documentLanguage, value);
        }

        /// <summary>
        /// DSMVersion, DocGenVersion and FormVersion are plain text too; no version comparison
        /// happens in this class.
        /// </summary>
        public string DSMVersion
        {
            get => _dSMVersion;
            set => SetProperty(nameof(DSMVersion), ref _dSMVersion, value);
        }

        public string DocGenVersion
        {
            get => _docGenVersion;
            set => SetProperty(nameof(DocGenVersion), ref _docGenVersion, value);
        }

        public string FormVersion
        {
            get => _formVersion;
            set => SetProperty(nameof(FormVersion), ref _formVersion, value);
        }
    }
}
