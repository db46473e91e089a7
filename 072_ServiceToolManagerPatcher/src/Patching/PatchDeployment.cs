/*
 * Reads pending patch rows from FileDownloadData, unpacks each patch zip into the DSMPath install
 * folder, and can run a batch script from there. Patch calls GetAvailablePatchFiles once, then
 * DeployPatch for each row, then MarkPatchAsDeployed when DeployPatch returns 0. DeployPatch
 * returns -3 when the zip or install folder is missing and -2 when the batch file is rejected.
 * Otherwise it returns 0 after extraction, or the batch script's exit code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace ServiceToolManagerPatcher.Patching
{
    class PatchDeployment
    {
        private static readonly int[] UnsupportedCodePages = new[] { 1, 2, 3, 42 };

        #region Public Methods

        /// <summary>
        /// The applicationDirectory argument only shapes the temporary extraction folder. The real
        /// target is always replaced with PatcherViewModel.DSMPath below.
        /// </summary>
        public static int DeployPatch(string pathToZipFile, string applicationDirectory, string batchFile, string testFile)
        {
            int result = -3;
            /* STEP 1: VERIFY ALL THE PARAMETERS ARE VALID */
            string newPath = "";
            // With a testFile, every occurrence of that text is removed from the combined
            // "<applicationDirectory>\DSM" path, so the temporary folder no longer contains the
            // zip's file name.
            if (testFile != "")
            {
                newPath = Path.Combine(applicationDirectory, "DSM").Replace(testFile, "");
            }
            else
            {
                newPath = Path.Combine(applicationDirectory, "DSM");
            }
            applicationDirectory = PatcherViewModel.DSMPath;
            // The trailing backslash matters because the batch file path is built by plain string
            // concatenation, not Path.Combine.
            if (!applicationDirectory.EndsWith(@"\"))
                applicationDirectory += @"\";

            //confirm ALL parameters are valid to proceed
            if (!File.Exists(pathToZipFile) || !Directory.Exists(applicationDirectory))
                return result;

            /* STEP 2: UNZIP THE ZIP FILE TO THE DESTINATION DIRECTORY... WILL OVERWRITE CURRENT PATCH FILES */

            //To resolve System.ArgumentException (occurs infrequently, only when accessing dll inside package)
            //http://community.sharpdevelop.net/forums/t/9465.aspx
            if (Array.Exists(UnsupportedCodePages, element => element == ZipConstants.DefaultCodePage))
            {
                // The default code page is switched to UTF-8 only when it holds one of the values
                // in UnsupportedCodePages; any other value is left as set.
                ZipConstants.DefaultCodePage = Encoding.UTF8.CodePage;
            }

            #region Windows 7 already delpoys patch on a different directory, we will just unzip to the user directory
            // When IsWIndows7 is true, the zip is extracted to the temporary folder and copied
            // over the install folder, overwriting files. The temporary folder is then deleted
            // with all its contents.
            if (PatcherViewModel.IsWIndows7())
            {
                var fz = new FastZip();
                fz.ExtractZip(pathToZipFile, newPath, "");

                // source
                DirectoryInfo source = new DirectoryInfo(newPath);

                // target
                DirectoryInfo target = new DirectoryInfo(applicationDirectory);

                // Ensure all files are overridden in target directory
                CopyAll(source, target);

                // delete temp folder
                Directory.Delete(newPath, true);

                result = 0;
            }
            #endregion
            else
            {
                var fz = new FastZip();
                // Otherwise the zip is extracted directly over the install folder, with an empty
                // file filter.
                fz.ExtractZip(pathToZipFile, applicationDirectory, "");
                result = 0;
            }

            /* STEP 3: RUN THE SPECIFIED BATCH FILE (IF ANY) */
            if (batchFile != "")
            {
                // The script must resolve to a path inside the install folder and must exist;
                // otherwise -2 is returned after the files have already been extracted.
                if (!IsInsideDirectory(applicationDirectory, applicationDirectory + batchFile) || !File.Exists(applicationDirectory + batchFile))
                    return -2;

                // The script runs without the shell, with no window and the install folder as its
                // working directory, and the call blocks until the script exits.
                var process = new System.Diagnostics.Process
                                  {
                                      StartInfo =
                                          {
                                              FileName =
                                                  applicationDirectory + batchFile,
                                              RedirectStandardError = false,
                                              RedirectStandardOutput = false,
                                              UseShellExecute = false,
                                              WorkingDirectory = applicationDirectory,
                                              CreateNoWindow = true
                                          }
                                  };
                process.Start();
                process.WaitForExit();
                // The exit code becomes the result, so any nonzero script exit makes Patch treat
                // the patch as failed.
                result = process.ExitCode;
            }


            /* STEP 4: RETURN VALUE */
            return result;
        }

        /// <summary>
        /// Both paths are fully resolved before comparing, so ..\ segments are taken into account.
        /// The comparison is a case-insensitive prefix test against the base folder with a trailing
        /// backslash, so C:\App\ does not match C:\AppOld\x.bat.
        /// </summary>
        private static bool IsInsideDirectory(string directory, string path)
        {
            string basePath = Path.GetFullPath(directory);
            if (!basePath.EndsWith(@"\"))
                basePath += @"\";
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Recursively copies every file and subfolder from source into target, overwriting files
        /// that already exist. CreateSubdirectory also returns an existing folder, so repeated runs
        /// merge instead of failing.
        /// </summary>
        private static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Selects patch rows that are not yet deployed for the named service tool, joined through
        /// ServiceTool and ordered by SequenceNumber ascending.
        /// </summary>
        public static List<PatchData> GetAvailablePatchFiles(String serviceTool, String toolDirectory, string connectionString)
        {
            var result = new List<PatchData>();
            var DBAdapter = new SqlDataAdapter("select FileName, FilePath, StoragePath, ExecutionScript, AutoApply, SequenceNumber, Version from FileDownloadData AS fdd INNER JOIN ServiceTool AS st ON st.ServiceToolID = fdd.ServiceToolId where st.ServiceToolName = @serviceTool and IsPatchFile = 1 and Deployed = 0 order by SequenceNumber ASC", connectionString);
            DBAdapter.SelectCommand.Parameters.AddWithValue("@serviceTool", (object)serviceTool ?? DBNull.Value);
            var gridTable = new DataTable();
            DBAdapter.Fill(gridTable);

            // No rows gives null rather than an empty list, so callers must check for null.
            if (gridTable.Rows.Count <= 0) return null;

            foreach (DataRow Row in gridTable.Rows)
            {
                var p = new PatchData
                            {
                                PatchFileName = Row["FileName"].ToString(),
                                PatchRelativePath = Row["FilePath"].ToString(),
                                BatchFile = Row["ExecutionScript"].ToString(),
                                AutoApply = Convert.ToBoolean(Row["AutoApply"]),
                                SequenceNumber = Convert.ToInt32(Row["SequenceNumber"]),
                                PatchStoragePath = Row["StoragePath"].ToString(),
                                Version = Row["Version"].ToString()
                            };
                result.Add(p);
            }

            return result;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Setting Deployed to 1 removes the row from the next GetAvailablePatchFiles query. The
        /// UPDATE runs through SqlDataAdapter.Fill, and the table stays empty.
        /// </summary>
        internal static void MarkPatchAsDeployed(int sequenceNumber, string connectionString)
        {
            var DBAdapter = new SqlDataAdapter("update FileDownloadData set Deployed = 1 where SequenceNumber = @sequenceNumber;", connectionString);
            DBAdapter.SelectCommand.Parameters.AddWithValue("@sequenceNumber", sequenceNumber);
            var gridTable = new DataTable();
            DBAdapter.Fill(gridTable);
        }

        #endregion
    }
}
