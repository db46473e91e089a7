/*
 * Tests the first-run copy of user files inside a throwaway folder tree under the temp directory.
 * The constructor points XDG_CONFIG_HOME into that tree, sets an application name in the
 * configuration and deletes any leftover record file. Dispose restores the working directory, the
 * environment variable and the configuration it saved, then removes the tree. The test makes an
 * install folder the current directory, calls CopyUserFilesToUserData three times and checks
 * between the calls what the record file allows. The class is in the "environment" collection, so
 * it does not run in parallel with other tests of that collection that also change process-wide
 * state.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using ClientUtilities;
using DSMApplication;
using Xunit;
using Utilities = DSMUtilities.Utilities;

namespace DsmApp.Tests
{
    /// <summary>
    /// DSM's first-run setup (App.Application_Startup → UserFiles): the user files are copied once, marked by
    /// DSMRecord.txt, and a later copy leaves the files the user has edited alone.
    /// </summary>
    [Collection("environment")]
    public class UserFilesTests : IDisposable
    {
        /// <summary>
        /// xunit creates a new instance for each test, so each test gets a folder of its own.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dsmapp-userfiles-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these three fields hold the
        /// values from before the constructor changes them, and Dispose puts them back.
        /// </summary>
        private readonly string _savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _savedDirectory = Directory.GetCurrentDirectory();
        private readonly DsmConfigurationData _savedConfiguration = Utilities.ConfigurationData;
        private readonly string _recordPath;

        public UserFilesTests()
        {
            Directory.CreateDirectory(_root);
            // Where ApplicationData follows XDG_CONFIG_HOME, as under Mono, the user-data folder
            // the test reads falls inside _root and is removed with it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "appdata"));
            Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection { { "ApplicationName", "DSMFT" } });
            // CommonApplicationData is not redirected, so the record lies outside _root; that is
            // why it is deleted here and in Dispose rather than with the tree.
            _recordPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Synerex Alnolor\\DSMFT", "DSMRecord.txt");
            // Without this, a record from an earlier run would make the first UserFilesInstalled
            // assertion fail.
            if (File.Exists(_recordPath)) File.Delete(_recordPath);
        }

        public void Dispose()
        {
            if (File.Exists(_recordPath)) File.Delete(_recordPath);
            // The test made a folder inside _root the working directory, so the directory is
            // restored before the tree is deleted.
            Directory.SetCurrentDirectory(_savedDirectory);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _savedConfigHome);
            Utilities.ConfigurationData = _savedConfiguration;
            Directory.Delete(_root, true);
        }

        [Fact]
        public void UserFilesAreCopiedOnceAndEditedFilesStay()
        {
            // The install folder (the working directory) with the files the setup copies.
            var install = Path.Combine(_root, "install");
            var eula = Path.Combine(install, @"DSM\EULA");
            var assignments = Path.Combine(install, @"Config\ServiceAssignments");
            Directory.CreateDirectory(eula);
            Directory.CreateDirectory(Path.Combine(assignments, "Forms"));
            File.WriteAllText(Path.Combine(eula, "EULA_ENG_01.rtf"), "eula 1");
            File.WriteAllText(Path.Combine(assignments, "Forms", "CSA.xml"), "<csa/>");
            // The copy takes its sources relative to the working directory.
            Directory.SetCurrentDirectory(install);

            var userData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Synerex Alnolor\\DSMFT");
            var copiedEula = Path.Combine(Path.Combine(userData, @"DSM\EULA"), "EULA_ENG_01.rtf");

            Assert.False(UserFiles.UserFilesInstalled());
            UserFiles.CopyUserFilesToUserData();

            Assert.True(UserFiles.UserFilesInstalled());
            Assert.Equal("eula 1", File.ReadAllText(copiedEula));
            Assert.Equal("<csa/>", File.ReadAllText(Path.Combine(Path.Combine(userData, @"Config\ServiceAssignments"), "Forms", "CSA.xml")));
            // The copy creates this folder even though the install has nothing to copy into it.
            Assert.True(Directory.Exists(Path.Combine(userData, @"GeneratedDocuments\ServiceAssignments")));

            // Once the record is written, a new start copies nothing more.
            File.WriteAllText(copiedEula, "edited by the user");
            File.WriteAllText(Path.Combine(eula, "EULA_ENG_02.rtf"), "eula 2");
            UserFiles.CopyUserFilesToUserData();
            // The record exists, so this second call copies nothing, and EULA_ENG_02 is not
            // copied.
            Assert.False(File.Exists(Path.Combine(Path.Combine(userData, @"DSM\EULA"), "EULA_ENG_02.rtf")));

            // Without the record the setup runs again: new files come in, the edited one stays.
            File.Delete(_recordPath);
            UserFiles.CopyUserFilesToUserData();
            // The repeated copy leaves the existing, edited file as it is and adds only the new
            // one.
            Assert.Equal("edited by the user", File.ReadAllText(copiedEula));
            Assert.Equal("eula 2", File.ReadAllText(Path.Combine(Path.Combine(userData, @"DSM\EULA"), "EULA_ENG_02.rtf")));
        }
    }
}
