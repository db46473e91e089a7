/*
 * Tests two pieces of per-user file handling in Utilities. The first is the file-transfer delete
 * queue, which has to keep its queued entries when out-of-sequence file numbers are written to the
 * same config. The second is the DRM lookup keyed by technician ID, which has to read each
 * technician's own encrypted file. Both tests start from TestEnvironment.Ensure and share the
 * install folder it prepares.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSMUtilities;
using VALTEMEX.Core;
using Xunit;

namespace DsmUtilities.Tests
{
    public class UserFileUpdateTests
    {
        /// <summary>
        /// Builds a delete entry for one Device keyed by a single Id pair. The test reads the Id
        /// back through Keyes.Single(), so each entry must carry exactly one key.
        /// </summary>
        private static Utilities.DeleteData DeviceToDelete(string id)
        {
            return new Utilities.DeleteData { Type = "Device", Keyes = new List<Utilities.KeyValuePair> { new Utilities.KeyValuePair { Name = "Id", Value = id } } };
        }

        [Fact]
        public void DeleteQueue_KeepsEveryQueuedItem_ThroughAnOutOfSequenceUpdate()
        {
            TestEnvironment.Ensure();
            // Deleting the transfer file and creating it again gives an empty queue whatever
            // earlier tests left behind. That is why the first GetDeleteDataItems call yields
            // null, as asserted.
            File.Delete(StaticUtilities.GetLocalUserAppDataFileTransferFilePath);
            Utilities.CreateFileTransferConfig();

            Assert.Null(Utilities.GetDeleteDataItems());

            Utilities.AddNodeToDeleteQueue(DeviceToDelete("17"));
            Utilities.AddNodeToDeleteQueue(DeviceToDelete("18"));
            // This runs after both deletions are queued, so the assertion shows that updating the
            // out-of-sequence list leaves the earlier delete entries in place and in queue order.
            Utilities.UpdateOutOfSequenceFiles(new List<int> { 4 });

            Assert.Equal(new[] { "17", "18" }, Utilities.GetDeleteDataItems().Select(x => x.Keyes.Single().Value).ToArray());
        }

        [Fact]
        public void DrmOfASecondTechnician_IsReadFromThatTechniciansFile()
        {
            TestEnvironment.Ensure();
            // Writes a second technician's encrypted DRM at the path
            // GetLocalUserTechnicianFilePath gives for that ID. It has a different version, so the
            // two reads below pass only if the lookup picks the file by technician ID.
            File.WriteAllText(StaticUtilities.GetLocalUserTechnicianFilePath("LL5678"), Encryption.Encrypt(
                "<DRM><UserDetails><TechnicianID>LL5678</TechnicianID></UserDetails>" +
                "<ApplicationSettings><Application Name=\"InSite\"><ConfigurationSettings><SoftwareVersionNumber>3.0.0</SoftwareVersionNumber>" +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>"));

            Assert.Equal("2.1.0", Utilities.GetApplicationAttributeFromDrm(TestEnvironment.TechnicianId, ServiceTools.Insite, "SoftwareVersionNumber"));
            Assert.Equal("3.0.0", Utilities.GetApplicationAttributeFromDrm("LL5678", ServiceTools.Insite, "SoftwareVersionNumber"));
        }
    }
}
