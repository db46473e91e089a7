/*
 * Works out and creates the local folders that hold this application's config and setup files, and
 * converts AssignmentContactData to and from compact XML text. The path properties fill their
 * cached fields on first use by calling GetLocalUserFilesPath, which picks the per-user
 * application data tree on Windows 7 and the install directory otherwise. The file path getters
 * all build on LocalUserAppDataConfigPath, so its Config folder exists before any of those paths
 * is returned. IsDcsrEnabled is a process-wide flag that this class only stores.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ClientUtilities;
using DSMUtilities.Models;

namespace DSMUtilities
{
    public static class StaticUtilities
    {
        /// <summary>
        /// Cached full path of the Config folder, filled on first read of
        /// LocalUserAppDataConfigPath.
        /// </summary>
        private static string _localDataAppConfigPath;

        private static string _localDataAppPath;

        private static string _localDataAppSetupPath;

        /// <summary>
        /// Set only as a side effect of GetLocalUserFilesPath, never assigned from its return
        /// value.
        /// </summary>
        private static string _localDataRootPath;

        private static bool _isDcsrEnabled;

        private static string GetLocalAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// On Windows 7 it builds ApplicationData, then a fixed vendor folder, then
        /// ApplicationName, creating each level and caching the root and app paths. Otherwise it
        /// returns the install directory and sets only the root, leaving _localDataAppPath unset.
        /// It re-checks the folders on every call, and callers invoke it each time a cache field is
        /// still empty.
        /// </summary>
        private static string GetLocalUserFilesPath()
        {
            string retVal;

            if (ClientUtilities.Utilities.IsWindows7())
            {
                retVal = Path.Combine(GetLocalAppDataPath(), "Synerex Alnolor");
                if (!Directory.Exists(retVal))
                    Directory.CreateDirectory(retVal);

                _localDataRootPath = retVal;

                retVal = Path.Combine(retVal, Utilities.ConfigurationData.ApplicationName);
                if (!Directory.Exists(retVal))
                    Directory.CreateDirectory(retVal);

                _localDataAppPath = retVal;
            }
            else
            {
                retVal = Utilities.ConfigurationData.DsmInstallDirectory;
                _localDataRootPath = retVal;
            }

            return retVal;
        }

        public static string LocalDataRootPath
        {
            get
            {
                // The call is made only for its side effect of setting _localDataRootPath; the
                // return value is discarded.
                if (String.IsNullOrEmpty(_localDataRootPath))
                    GetLocalUserFilesPath();

                return _localDataRootPath;
            }
        }

        public static string LocalUserAppDataConfigPath
        {
            get
            {
                if (String.IsNullOrEmpty(_localDataAppConfigPath))
                    _localDataAppConfigPath = Path.Combine(GetLocalUserFilesPath(), "Config");

                // The check runs on every read, not only the first, so a Config folder deleted
                // while running is recreated.
                if (!Directory.Exists(_localDataAppConfigPath))
                    Directory.CreateDirectory(_localDataAppConfigPath);

                return _localDataAppConfigPath;
            }
        }
	

        public static string GetLocalUserAppDataDsmUsersFilePath
        {
            get { return Path.Combine(LocalUserAppDataConfigPath, "DSMUsers.xml"); }
        }

        /// <summary>
        /// These Stage paths sit in a Stage subfolder under Config; these getters do not create
        /// that subfolder.
        /// </summary>
        public static string GetLocalUserAppDataStageDsmUsersFilePath
        {
            get { return Path.Combine(LocalUserAppDataConfigPath, "Stage", "DSMUsers.xml"); }
        }

        public static string GetLocalUserAppDataFileTransferFilePath
        {
            get { return Path.Combine(LocalUserAppDataConfigPath, "FileTransferConfig.xml"); }
        }

        public static string GetLocalUserAppDataStageFileTransferFilePath
        {
            get { return Path.Combine(LocalUserAppDataConfigPath, "Stage", "FileTransferConfig.xml"); }
        }


        /// <summary>
        /// The ID is upper-cased, so "ab12" maps to Config\AB12.xml and IDs differing only in case
        /// share one file. A null ID throws.
        /// </summary>
        public static string GetLocalUserTechnicianFilePath(string technicianId)
        {
            return Path.Combine(LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml");
        }

        public static string GetLocalUserTechnicianFileStagePath(string technicianId)
        {
            return Path.Combine(LocalUserAppDataConfigPath, "Stage", technicianId.ToUpper() + ".xml");
        }

        public static string LocalUserAppDataPath
        {
            get
            {
                // On Windows 7 the call has already set this field to the same value; otherwise
                // this stores the install directory here.
                if (String.IsNullOrEmpty(_localDataAppPath))
                    _localDataAppPath = GetLocalUserFilesPath();
                return _localDataAppPath;
            }
        }

        public static string LocalUserAppDataSetupPath
        {
            get
            {
                if (String.IsNullOrEmpty(_localDataAppSetupPath))
                    _localDataAppSetupPath = Path.Combine(GetLocalUserFilesPath(), "Setup");

                if (!Directory.Exists(_localDataAppSetupPath))
                    Directory.CreateDirectory(_localDataAppSetupPath);

                return _localDataAppSetupPath;
            }
        }

        /// <summary>
        /// Returns null on any failure, including null input or XML that does not match the type,
        /// so callers cannot tell bad input from an exception.
        /// </summary>
        public static AssignmentContactData ParseAssignmentContactData(string serializedData)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(AssignmentContactData));
                using (TextReader reader = new StringReader(serializedData))
                    return (AssignmentContactData)serializer.Deserialize(reader);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Throws on null input, because GetType is called on the value.
        /// </summary>
        public static string AssignmentContactDataToString(AssignmentContactData value)
        {
            var retVal = string.Empty;
            var xmlSerializer =  new XmlSerializer(value.GetType());

            // These settings give one line of XML with no declaration and no line breaks.
            var xmlSettings = new XmlWriterSettings
            {
                Indent = false,
                OmitXmlDeclaration = true,
                NewLineChars = string.Empty,
                NewLineHandling = NewLineHandling.None
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, xmlSettings))
                {
                    var ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding the xsi and xsd namespace declarations to the root element.
                    ns.Add("", "");
                    xmlSerializer.Serialize(xmlWriter, value, ns);
                    retVal = stringWriter.ToString();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Plain static flag shared by the whole process; nothing in this class persists it or
        /// reads it.
        /// </summary>
        public static bool IsDcsrEnabled
        {
            get { return _isDcsrEnabled; }
            set { _isDcsrEnabled = value; }
        }
    }
}
