/*
 * Tests the master configuration handling of service documents, driving it entirely through files
 * on disk. MasterConfig and Document build the XML that the tests write as the current and staged
 * master configuration files. The first test merges the staged file with
 * ServiceDocumentConfigMgr.UpdateMasterConfigurationFile and reads the result back with
 * MasterConfiguration.LoadFromFile. The second test only reads
 * ServiceDocumentConfigMgr.MasterConfiguration. Both tests share these file paths and
 * TestEnvironment's fakes, so each one writes or deletes the files it needs before it acts.
 */
using System.IO;
using System.Linq;
using DSMServiceDocuments.Configuration;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using Xunit;

namespace ServiceDocuments.Tests
{
    public class ConfigMergeTests
    {
        /// <summary>
        /// Wraps the given servicedocument elements in masterconfiguration/servicedocuments. Called
        /// with no arguments, it yields an empty servicedocuments element.
        /// </summary>
        private static string MasterConfig(params string[] documents) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><masterconfiguration><servicedocuments>" + string.Concat(documents) +
            "</servicedocuments></masterconfiguration>";

        /// <summary>
        /// Every document built here carries the same servicetool, version, minimum version,
        /// masterfile and sync values, so documents differ only by id, name and title. The three
        /// values are inserted unescaped, so they must not contain quotes or markup characters.
        /// </summary>
        private static string Document(string id, string name, string title) =>
            $"<servicedocument id=\"{id}\" name=\"{name}\" title=\"{title}\" servicetool=\"DSM\" version=\"1\" dsmminversion=\"0.0\">" +
            "<configuration><masterfile>master.xml</masterfile><sync>true</sync></configuration></servicedocument>";

        [Fact]
        public void DownloadedMasterConfigurationIsMergedIntoTheLocalOneAndItsDocumentTypesAreRegistered()
        {
            // Reading ServiceDocumentsFolder creates the config folder and, on first use, runs
            // TestEnvironment's static setup. The stage folder must exist before the staged file
            // can be written into it.
            Directory.CreateDirectory(TestEnvironment.ServiceDocumentsFolder);
            Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
            // The local file holds only document 10, while the staged file below holds 10 and 11,
            // so the merge has exactly one new document to add.
            File.WriteAllText(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath, MasterConfig(Document("10", "CALCERT", "Calibration Certificate")));
            // The staged file as ServiceDocumentConfigDownloader writes it after the download.
            File.WriteAllText(ServiceDocumentsCommonConstants.NewMasterconfigFilePath,
                MasterConfig(Document("10", "CALCERT", "Calibration Certificate"), Document("11", "SRVREPORT", "Service Report")));

            ServiceDocumentConfigMgr.UpdateMasterConfigurationFile();

            var merged = MasterConfiguration.LoadFromFile(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            // Ordering the ids first keeps the check independent of the order in which the merge
            // writes documents; as strings, "10" sorts before "11".
            Assert.Equal(new[] { "10", "11" }, merged.ServiceDocuments.Select(d => d.ID).OrderBy(id => id));
            // The indexer is given the name attribute, not the id.
            Assert.Equal("Service Report", merged["SRVREPORT"].Title);
            // The new type reaches the business layer through TestEnvironment's fake
            // AddUpdateServiceDocumentType, which appends to SavedDocumentTypes. SystemName comes
            // from the name attribute and DisplayName from the title.
            Assert.Contains(TestEnvironment.SavedDocumentTypes, t => t.SystemName == "SRVREPORT" && t.DisplayName == "Service Report");
            // Once both lists match, the staging folder is emptied.
            Assert.False(File.Exists(ServiceDocumentsCommonConstants.NewMasterconfigFilePath));
        }

        [Fact]
        public void LocalMasterConfigurationReadWhileItIsBeingWrittenIsNotReplacedByAnEmptyOne()
        {
            Directory.CreateDirectory(TestEnvironment.ServiceDocumentsFolder);
            Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
            // File.Delete does nothing when the file is absent. Removing any staged file left by
            // another test leaves only the half-written current file in play.
            File.Delete(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            var whole = MasterConfig(Document("10", "CALCERT", "Calibration Certificate"));
            // The file as a reader sees it while another handle is still writing it.
            var partlyWritten = whole.Substring(0, whole.Length / 2);
            // Half the length cuts the XML mid-markup, so the file cannot be parsed.
            File.WriteAllText(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath, partlyWritten);

            // An unparseable file yields null from the property, not an empty configuration.
            Assert.Null(ServiceDocumentConfigMgr.MasterConfiguration);
            // The file on disk is also left byte for byte as it was written, not overwritten.
            Assert.Equal(partlyWritten, File.ReadAllText(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath));
        }
    }
}
