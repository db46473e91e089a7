/*
 * Reads a master configuration of service documents from a file, a string or a byte array through
 * XmlSerializer, returning null when the input is absent or deserialization fails. Assigning the
 * ServiceDocuments array rebuilds two lookups, one keyed by document ID and one by document name,
 * and every query method reads only those lookups. The indexer looks up by name, while
 * HasServiceDocument, GetServiceDocument and Version look up by ID, each returning false or null
 * for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VALTEMEX.Reporting.Core.ServiceDocuments
{
    [XmlRoot("masterconfiguration")]
    public class MasterConfiguration
    {
        /// <summary>
        /// Keyed by ID; readonly, so it is cleared and refilled rather than replaced.
        /// </summary>
        private readonly Dictionary<string, ServiceDocument> _serviceDocumentIDReportHash = new Dictionary<string, ServiceDocument>();
        /// <summary>
        /// Keyed by Name; unlike the ID lookup it can be swapped through its public setter, and the
        /// next array assignment fills whichever dictionary is set at that time.
        /// </summary>
        private Dictionary<string, ServiceDocument> _serviceDocumentTypeReportHash = new Dictionary<string, ServiceDocument>();
        private ServiceDocument[] _serviceDocuments;

        public static MasterConfiguration LoadFromFile(string masterConfigFilePath)
        {
            MasterConfiguration masterConfig = null;

            FileStream fsRead = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(MasterConfiguration));
                if (File.Exists(masterConfigFilePath))
                {
                    // FileShare.ReadWrite lets the file be opened while another process has it
                    // open for writing.
                    fsRead = new FileStream(masterConfigFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    masterConfig = deserializer.Deserialize(fsRead) as MasterConfiguration;
                }
            }
            catch (Exception)
            {
                // Any failure, including malformed XML, yields null, and a missing file also
                // leaves the result null.
                masterConfig = null;
            }
            finally
            {
                if (fsRead != null)
                {
                    fsRead.Close();
                }
            }
            return masterConfig;
        }

        public static MasterConfiguration LoadFromString(string masterConfigFile)
        {
            MasterConfiguration masterConfig = null;
            
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(MasterConfiguration));
                if (!string.IsNullOrEmpty(masterConfigFile))
                {
                    using (StringReader reader = new StringReader(masterConfigFile))
                    {
                        masterConfig = deserializer.Deserialize(reader) as MasterConfiguration;
                    }
                }
            }
            catch (Exception)
            {
                // An empty or null string skips deserialization and returns null, as does any
                // parse failure.
                masterConfig = null;
            }
          
            return masterConfig;
        }

        public static MasterConfiguration LoadFromArray(byte[] masterConfigFile)
        {
            MasterConfiguration masterConfig = null;

            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(MasterConfiguration));
                // A null array throws inside the try and so also returns null, like an empty one.
                if (masterConfigFile.Length != 0)
                {
                    using (MemoryStream ms = new MemoryStream(masterConfigFile))
                    {
                        masterConfig = deserializer.Deserialize(ms) as MasterConfiguration;
                    }
                }
            }
            catch (Exception)
            {
                masterConfig = null;
            }

            return masterConfig;
        }

        [XmlIgnore]
        public Dictionary<string, ServiceDocument> ServiceDocumentTypeReportHash
        {
            get { return _serviceDocumentTypeReportHash; }
            set { _serviceDocumentTypeReportHash = value; }
        }

        [XmlIgnore]
        public Dictionary<string, ServiceDocument> ServiceDocumentIDReportHash
        {
            get { return _serviceDocumentIDReportHash; }
        }

        public bool HasServiceDocument(string serviceDocumentID)
        {
            return ServiceDocumentIDReportHash.ContainsKey(serviceDocumentID);
        }

        [XmlIgnore]
        public ServiceDocument this[string serviceDocumentType]
        {
            get
            {
                // Unknown names return null instead of throwing.
                return ServiceDocumentTypeReportHash.ContainsKey(serviceDocumentType)
                    ? ServiceDocumentTypeReportHash[serviceDocumentType]
                    : null;
            }
        }

        public ServiceDocument GetServiceDocument(string serviceDocumentID)
        {
            return HasServiceDocument(serviceDocumentID) ? ServiceDocumentIDReportHash[serviceDocumentID] : null;
        }

        public string Version(string serviceDocumentID)
        {
            string serviceDocumentVersion = null;

            if (HasServiceDocument(serviceDocumentID))
            {
                // HasServiceDocument is checked first, so an unknown ID returns null rather than
                // dereferencing a missing document.
                serviceDocumentVersion = GetServiceDocument(serviceDocumentID).Version;
            }

            return serviceDocumentVersion;
        }

        [XmlArray("servicedocuments")]
        [XmlArrayItem("servicedocument")]
        public ServiceDocument[] ServiceDocuments
        {
            get { return _serviceDocuments; }
            set
            {
                // Assigning the array rebuilds both lookups; duplicate or null IDs or names make
                // Dictionary.Add throw, which the Load methods turn into null. Changing an
                // element's ID or Name after assignment does not update the lookups.
                _serviceDocuments = value;

                CreateServiceDocumentIDReportHash();
                CreateServiceDocumentNameReportHash();
            }
        }
        
        private void CreateServiceDocumentNameReportHash()
        {
            if (ServiceDocuments != null)
            {
                // Cleared first so reassigning the array does not collide with keys left from the
                // previous one.
                ServiceDocumentTypeReportHash.Clear();
                foreach (ServiceDocument doc in ServiceDocuments)
                {
                    ServiceDocumentTypeReportHash.Add(doc.Name, doc);
                }
            }
        }

        private void CreateServiceDocumentIDReportHash()
        {
            if (ServiceDocuments != null)
            {
                ServiceDocumentIDReportHash.Clear();
                foreach (ServiceDocument doc in ServiceDocuments)
                {
                    ServiceDocumentIDReportHash.Add(doc.ID, doc);
                }
            }
        }
    }
}
