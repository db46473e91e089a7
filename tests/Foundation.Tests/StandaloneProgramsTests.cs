/*
 * Runs three standalone programs as child processes through TestFiles.Run, and calls
 * PatchDeployment.DeployPatch in process. Each test works in its own fresh temp folder. The checks
 * go by exit code and by the files each program leaves: 0 for the user reset, 1 when the console
 * patcher has unpacked its zip, 2 when the zip is missing, and 0 from DeployPatch. Environment
 * overrides are passed per run, and a null value removes that variable from the child's
 * environment.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServiceToolManagerPatcher.Patching;
using Xunit;

namespace Foundation.Tests
{
    public class StandaloneProgramsTests
    {
        [Fact]
        public void UserReset_deletes_user_files_in_config_keeps_the_others_and_runs_DatabaseReset()
        {
            var work = TestFiles.NewFolder();
            var config = Directory.CreateDirectory(Path.Combine(work, "config")).FullName;
            // The files the program is expected to delete (AB1234.xml, LL0001Extra.xml,
            // DSMUsers.xml) sit beside names it must keep: A11234.xml, a .txt with the same stem,
            // and Settings.xml. The assertion below lists exactly those three kept files.
            foreach (var name in new[] { "AB1234.xml", "LL0001Extra.xml", "DSMUsers.xml", "A11234.xml", "Settings.xml", "AB1234.txt" })
                File.WriteAllText(Path.Combine(config, name), "x");
            // The tool starts DatabaseReset.exe from its working directory.
            File.Copy(TestFiles.Program("DatabaseReset.exe"), Path.Combine(work, "DatabaseReset.exe"));

            // The work folder is the working directory, so the copied DatabaseReset.exe is found
            // there. XDG_CONFIG_HOME points inside the work folder, so a user configuration folder
            // resolved from it stays within the test's files.
            int exitCode = TestFiles.Run(TestFiles.Program("VALTEMEX.Client.BELDAVIK.UserReset.exe"), "", work,
                new Dictionary<string, string> { ["XDG_CONFIG_HOME"] = Path.Combine(work, "appdata") });

            Assert.Equal(0, exitCode);
            // The ordinal sort fixes the expected order. 'A11234.xml' comes before 'AB1234.txt'
            // because '1' (0x31) sorts before 'B' (0x42), and both come before 'Settings.xml'.
            Assert.Equal(new[] { "A11234.xml", "AB1234.txt", "Settings.xml" },
                Directory.GetFiles(config).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal).ToArray());
        }

        // The console patcher writes its log paths with backslashes that MONO_IOMAP maps only halfway
        // (CreateDirectory keeps them, FileStream maps them): it runs as written without MONO_IOMAP.
        private static readonly Dictionary<string, string> NoIoMap = new Dictionary<string, string> { ["MONO_IOMAP"] = null };

        [Fact]
        public void ConsolePatcher_unpacks_the_zip_into_the_install_folder_and_returns_1()
        {
            var work = TestFiles.NewFolder();
            // One root entry and one nested entry check that the Data folder is created under an
            // install folder that does not exist beforehand.
            var zip = TestFiles.Zip(work, "patch.zip", new Dictionary<string, string> { ["DSM.exe.config"] = "new", ["Data/Lang.dat"] = "lang" });
            var install = Path.Combine(work, "install");

            // Each path is quoted so that a temp path with spaces still reaches the program as one
            // argument.
            int exitCode = TestFiles.Run(TestFiles.Program("ServiceToolConsolePatcher.exe"), $"\"{zip}\" \"{install}\"", work, NoIoMap);

            // For this program, 1 is the code of a completed unpack, not 0.
            Assert.Equal(1, exitCode);
            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "DSM.exe.config")));
            Assert.Equal("lang", File.ReadAllText(Path.Combine(install, "Data", "Lang.dat")));
            // The feedback file is written under result in the working folder, not in the install
            // folder.
            Assert.True(File.Exists(Path.Combine(work, "result", "PATCHUtility_Feedback.dat")));
        }

        [Fact]
        public void ConsolePatcher_returns_2_for_a_zip_that_is_not_there()
        {
            var work = TestFiles.NewFolder();
            var install = Path.Combine(work, "install");

            int exitCode = TestFiles.Run(TestFiles.Program("ServiceToolConsolePatcher.exe"), $"\"{Path.Combine(work, "missing.zip")}\" \"{install}\"", work, NoIoMap);

            Assert.Equal(2, exitCode);
            // A missing zip must fail before anything is created, so the install folder stays
            // absent.
            Assert.False(Directory.Exists(install));
        }

        [Fact]
        public void ManagerPatcher_DeployPatch_unpacks_the_patch_into_the_application_folder()
        {
            // DeployPatch unpacks into PatcherViewModel.DSMPath: the STMPath registry value, else the current
            // directory, with a backslash appended (MONO_IOMAP=all lets that path stand under Mono).
            var work = TestFiles.NewFolder();
            // The zip is built in a separate folder, so it is not among the files unpacked into
            // work.
            var zip = TestFiles.Zip(TestFiles.NewFolder(), "patch.zip", new Dictionary<string, string> { ["DSM.exe.config"] = "patched", ["Reports/Cert.mrt"] = "r" });
            var previous = Directory.GetCurrentDirectory();
            int result;
            try
            {
                // The current directory is process-wide, so it is changed only for the call and
                // restored in finally even if DeployPatch throws.
                Directory.SetCurrentDirectory(work);
                result = PatchDeployment.DeployPatch(zip, work, "", "");
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }

            Assert.Equal(0, result);
            Assert.Equal("patched", File.ReadAllText(Path.Combine(work, "DSM.exe.config")));
            Assert.Equal("r", File.ReadAllText(Path.Combine(work, "Reports", "Cert.mrt")));
        }
    }
}
