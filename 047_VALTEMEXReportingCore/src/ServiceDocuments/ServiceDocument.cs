/*
 * Defines the XML shape of one service document, with its nested configuration and store elements,
 * for XmlSerializer, mapping attributes and elements to plain properties. Two service documents
 * are equal when both ID and Version match, whether compared through Equals or through the == and
 * != operators. The hash uses ID alone, which stays consistent because equal documents share an
 * ID. Boolean attributes and elements use the XSD boolean type.
 */
using System.Xml.Serialization;

namespace VALTEMEX.Reporting.Core.ServiceDocuments
{
    [XmlRoot("servicedocument")]
    public class ServiceDocument
    {
        private Configuration _configuration;

        private Store _store;

        private string _id;

        private string _group;

        private string _name;

        private string _title;

        private string _serviceTool;

        private bool _isservicetoolservicedocument;
        private string _dsmMinVersion;

        private string _version;

        private string _serviceType;

        private bool _allowprintwithoutsignature;

        /// <summary>
        /// Null or any object that is not a ServiceDocument is unequal; ID and Version are compared
        /// as strings, so two null versions count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServiceDocument serviceDoc = obj as ServiceDocument;
            return serviceDoc != null && ID == serviceDoc.ID && Version == serviceDoc.Version;
        }

        /// <summary>
        /// Typed overload with the same rule, chosen when the argument is statically a
        /// ServiceDocument.
        /// </summary>
        public bool Equals(ServiceDocument svcDocument)
        {
            return svcDocument != null && ID == svcDocument.ID && Version == svcDocument.Version;
        }

        /// <summary>
        /// Uses ID only, so documents that differ only in Version share a hash code; a null ID
        /// makes this call throw, so ID must be set before the object is used as a dictionary or
        /// set key.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// ReferenceEquals covers two nulls without re-entering this operator; the casts to object
        /// in the next check serve the same purpose.
        /// </summary>
        public static bool operator ==(ServiceDocument a, ServiceDocument b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.ID == b.ID && a.Version == b.Version;
        }

        public static bool operator !=(ServiceDocument a, ServiceDocument b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Null when the configuration element is absent from the XML.
        /// </summary>
        [XmlElement("configuration")]
        public Configuration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        [XmlElement("store")]
        public Store Store
        {
            get { return _store; }
            set { _store = value; }
        }

        /// <summary>
        /// Key for equality, hashing and MasterConfiguration's ID lookup.
        /// </summary>
        [XmlAttribute("id")]
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute("group")]
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Key for MasterConfiguration's name lookup and its indexer.
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute("title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [XmlAttribute("servicetool")]
        public string ServiceTool
        {
            get { return _serviceTool; }
            set { _serviceTool = value; }
        }

        /// <summary>
        /// Marked obsolete in favour of Configuration.StartInDSM but still mapped, so XML carrying
        /// this attribute still deserializes into it.
        /// </summary>
        [XmlAttribute("isservicetoolservicedocument", DataType = "boolean")]
        [System.Obsolete("Replaced by StartInDSM")]
        public bool IsServicetoolServiceDocument
        {
            get { return _isservicetoolservicedocument; }
            set { _isservicetoolservicedocument = value; }
        }

        [XmlAttribute("dsmminversion")]
        public string DSMMinVersion
        {
            get
            {
                
                return _dsmMinVersion;
            }
            set { _dsmMinVersion = value; }
        }

        /// <summary>
        /// Compared together with ID in equality but left out of the hash code.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlAttribute("serviceType")]
        public string ServiceType
        {
            get { return _serviceType; }
            set { _serviceType = value; }
        }

        [XmlAttribute("allowprintwithoutsignature", DataType = "boolean")]
        public bool AllowPrintWithoutSignature
        {
            get { return _allowprintwithoutsignature; }
            set { _allowprintwithoutsignature = value; }
        }
    }
}

namespace VALTEMEX.Reporting.Core.ServiceDocuments
{
    /// <summary>
    /// Per-document settings read from child elements of the configuration element; a missing
    /// boolean element leaves its value false.
    /// </summary>
    [XmlRoot("configuration")]
    public class Configuration
    {
        private string _masterFileName;

        private string _folder;

        private bool _sync;

        private bool _printInProgress;

        private bool _startInDSM;

        private bool _launchesServiceTool;

        [XmlElement("masterfile")]
        public string MasterFileName
        {
            get { return _masterFileName; }
            set { _masterFileName = value; }
        }

        [XmlElement("folder")]
        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        [XmlElement("sync", DataType = "boolean")]
        public bool Sync
        {
            get { return _sync; }
            set { _sync = value; }
        }

        [XmlElement("printinprogress", DataType = "boolean")]
        public bool PrintInProgress
        {
            get { return _printInProgress; }
            set { _printInProgress = value; }
        }

        [XmlElement("startindsm", DataType = "boolean")]
        public bool StartInDSM
        {
            get { return _startInDSM; }
            set { _startInDSM = value; }
        }

        [XmlElement("launchesServiceTool", DataType = "boolean")]
        public bool LaunchesServiceTool
        {
            get { return _launchesServiceTool; }
            set { _launchesServiceTool = value; }
        }
    }
}

namespace VALTEMEX.Reporting.Core.ServiceDocuments
{
    /// <summary>
    /// Folders for report files and data files, read from child elements of the store element.
    /// </summary>
    [XmlRoot("store")]
    public class Store
    {
        private string _reportFilefolder;

        private string _dataFileFolder;

        [XmlElement("reportfilefolder")]
        public string ReportFileFolder
        {
            get { return _reportFilefolder; }
            set { _reportFilefolder = value; }
        }

        [XmlElement("datafilefolder")]
        public string DataFileFolder
        {
            get { return _dataFileFolder; }
            set { _dataFileFolder = value; }
        }
    }
}
