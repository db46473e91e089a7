/*
 * Sets up the user's data folders once, guarded by a marker file. CopyUserFilesToUserData does the
 * work only while the marker is missing and writes it last. UserFilesInstalled reports whether the
 * marker exists. The marker sits in the shared application data folder, while the folders go under
 * the user's roaming application data. Both methods derive the same subfolder from the configured
 * application name, so the DSMFT build keeps its own marker and data.
 */
using System;
using System.IO;
using DSMUtilities;

namespace DSMApplication
{
    /// <summary>
    /// The first-run setup of the user's data folders that App.Application_Startup does (App's own lines,
    /// kept apart from the WPF application class).
    /// </summary>
    internal static class UserFiles
    {
        /// <summary>
        /// Merges a folder tree into another: it creates the destination, copies only files not
        /// already there, so existing copies are kept, then recurses into each subfolder. A missing
        /// source folder makes Directory.GetFiles throw.
        /// </summary>
        private static void CopyDirectory(string sourcePath, string destPath)
        {
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }

            foreach (var file in Directory.GetFiles(sourcePath))
            {
                var dest = Path.Combine(destPath, Path.GetFileName(file));
                // File.Copy without overwrite would throw on an existing file, so present files
                // are skipped rather than replaced.
                if (!File.Exists(dest))
                {
                    File.Copy(file, dest);
                }
            }

            foreach (var folder in Directory.GetDirectories(sourcePath))
            {
                var dest = Path.Combine(destPath, Path.GetFileName(folder));
                CopyDirectory(folder, dest);
            }
        }

        internal static void CopyUserFilesToUserData()
        {
            var programDataFolderPath = "Synerex Alnolor\\DSM";
            // The folder name chosen here is used both for the marker path and for the user data
            // path below.
            if (Utilities.ConfigurationData.ApplicationName == "DSMFT")
            {
                programDataFolderPath = "Synerex Alnolor\\DSMFT";
            }

            var programDataPath =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    programDataFolderPath);

            var recordPath = Path.Combine(programDataPath, "DSMRecord.txt");
            // Once the marker exists nothing below runs again, so folders removed later are not
            // recreated by this method.
            if (!File.Exists(recordPath))
            {

                var mtUserData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    programDataFolderPath);
                Directory.CreateDirectory(mtUserData);
                Directory.CreateDirectory(Path.Combine(mtUserData, @"DSM\AssignmentReports"));
                Directory.CreateDirectory(Path.Combine(mtUserData,
                    @"GeneratedDocuments\ServiceAssignments"));
                Directory.CreateDirectory(Path.Combine(mtUserData, @"DSM\AssignmentAttachments"));
                Directory.CreateDirectory(Path.Combine(mtUserData, @"Config"));
                Directory.CreateDirectory(Path.Combine(mtUserData, @"Setup"));

                var appLogPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"Synerex Alnolor\Logs");
                Directory.CreateDirectory(appLogPath);

                // The sources are read relative to the current directory, so startup must run with
                // it at the install folder. If a source is missing, the copy throws before the
                // marker is written, and the next start tries again.
                var appPath = Environment.CurrentDirectory;
                CopyDirectory(Path.Combine(appPath, @"DSM\EULA"), Path.Combine(mtUserData, @"DSM\EULA"));
                CopyDirectory(Path.Combine(appPath, @"Config\ServiceAssignments"),
                    Path.Combine(mtUserData, @"Config\ServiceAssignments"));

                // The marker is written last, after its folder is created, so an interrupted setup
                // leaves no marker.
                Directory.CreateDirectory(programDataPath);
                var sw = new StreamWriter(recordPath, true);
                DateTime now = DateTime.Now;
                sw.WriteLine(now.ToString("MM/dd/yyyy HH:mm:ss." + DateTime.Now.Millisecond.ToString()));
                sw.Close();
            }
        }

        /// <summary>
        /// Must build the same path as CopyUserFilesToUserData, or setup would be judged missing or
        /// done wrongly.
        /// </summary>
        internal static bool UserFilesInstalled()
        {
            var programDataFolderPath = "Synerex Alnolor\\DSM";
            if (Utilities.ConfigurationData.ApplicationName == "DSMFT")
            {
                programDataFolderPath = "Synerex Alnolor\\DSMFT";
            }

            var programDataPath =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    programDataFolderPath);

            var recordPath = Path.Combine(programDataPath, "DSMRecord.txt");

            if (!File.Exists(recordPath))
            {
                return false;
            }
            return true;
        }
    }
}
