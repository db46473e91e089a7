/*
 * Unpacks a patch archive into an install folder, both given as command-line arguments, and
 * reports the result through the process exit code and an appended log file. Main checks the
 * arguments and the archive and adjusts the zip library's static default code page. On Windows NT
 * 6.1 or later it extracts to a per-user temp folder and copies the tree into place with CopyAll;
 * otherwise it extracts straight into the install folder. WriteResultsToFile records each step,
 * first under C:\temp and then beside the patch file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace ServiceToolConsolePather
{
    class Program
    {
        /// <summary>
        /// These values are checked against SharpZipLib's process-wide default code page before
        /// extraction; C# reads 042 as decimal 42, not octal.
        /// </summary>
        static readonly int[] UnsupportedCodePages = { 1, 2, 3, 042 };

        static void Main(string[] args)
        {
            // These two entries go to C:\temp because the log folder beside the patch file is only
            // known once the argument count is confirmed.
            WriteResultsToFile("parameters: " + args.Length, @"C:\temp");
            WriteResultsToFile("args 0: " + (args.Length > 0 ? args[0] : ""), @"C:\temp");

            if(args.Length == 2)
            {
                string strPatchFilePath = args[0];
                // The log sits in the patch file's own folder, so for C:\patches\p.zip the entries
                // land in C:\patches\result.
                string strLogPath = Path.GetDirectoryName(strPatchFilePath);
                string strPatchInstallPath = args[1];

                WriteResultsToFile(strPatchFilePath + " :: " + strPatchInstallPath, strLogPath);

                try
                {
                    if(File.Exists(strPatchFilePath))
                    {
                        if(!Directory.Exists(strPatchInstallPath))
                        {
                            WriteResultsToFile(strPatchInstallPath + " does not exist", strLogPath);
                            Directory.CreateDirectory(strPatchInstallPath);
                        }

                        // switch to UTF-8 before unzipping if the default code page is one of the unsupported ones
                        if(UnsupportedCodePages.Contains(ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage))
                        {
                            ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
                        }

                        if(IsWIndows7() == true)
                        {
                            string strPatchTempFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelnoTro\\Temp");

                            WriteResultsToFile("Temporary Extract Path :: " + strPatchTempFilePath, strLogPath);

                            FastZip fastZipUtility = new FastZip();

                            fastZipUtility.ExtractZip(strPatchFilePath, strPatchTempFilePath, "");

                            DirectoryInfo patchExtractInfo = new DirectoryInfo(strPatchTempFilePath);
                            DirectoryInfo patchInstallInfo = new DirectoryInfo(strPatchInstallPath);

                            // If a copy fails, it throws before the delete below, so the temp
                            // folder stays in place and the exception is logged with exit code -1.
                            CopyAll(patchExtractInfo, patchInstallInfo);

                            // delete temp folder, after successt copying of patch files
                            Directory.Delete(strPatchTempFilePath, true);
                        }
                        else
                        {
                            WriteResultsToFile("Prior to unzip", strLogPath);

                            FastZip fastZipUtility = new FastZip();

                            fastZipUtility.ExtractZip(strPatchFilePath, strPatchInstallPath, "");
                        }
                        
                        // Exit code 1 marks success here; 2 means the archive is missing, -1 means
                        // an exception inside the try, and -2 means a wrong argument count.
                        Environment.Exit(1);
                    }
                    else
                    {
                        WriteResultsToFile("File Does not Exist", strLogPath);
                        Environment.Exit(2);
                    }
                    
                }
                catch(Exception ex)
                {
                    WriteResultsToFile(ex.ToString(), strLogPath);
                    Environment.Exit(-1);
                }
            }
            else
            {
                WriteResultsToFile("Invalid number of arguments provided to patcher. Patcher expects two(2) arguments)", @"C:\temp");
                Environment.Exit(-2);
            }
            
        }

        /// <summary>
        /// Recursively mirrors source into target and overwrites files of the same name; files
        /// already in target that are absent from source are kept.
        /// </summary>
        private static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Check if the target directory exists, if not, create it.
            if (Directory.Exists(target.FullName) == false)
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory does not fail when the folder already exists, so copying over
                // an installed tree can proceed.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Appends one timestamped line per call to result\PATCHUtility_Feedback.dat under the
        /// given folder, creating the result folder first; the file is opened and closed on every
        /// call.
        /// </summary>
        private static void WriteResultsToFile(string results, string stmPath)
        {
            string strPath = Path.Combine(stmPath, "result");

            if(Directory.Exists(strPath) == false)
            {
                Directory.CreateDirectory(strPath);
            }

            StreamWriter resultsFile = new StreamWriter(Path.Combine(strPath, "PATCHUtility_Feedback.dat"), true);

            resultsFile.WriteLine(System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + ": " + results); ;

            resultsFile.Close();
        }

        // determines if the system is windows 7 or later
        private static bool IsWIndows7()
        {
            OperatingSystem oSInfo = Environment.OSVersion;

            if(oSInfo.Platform == PlatformID.Win32NT)
            {
                // Major 6 with a minor above 0 covers NT 6.1 and up, so 6.1 gives true and 6.0
                // gives false; any major above 6 is true.
                if((oSInfo.Version.Major == 6 && oSInfo.Version.Minor > 0) || (oSInfo.Version.Major > 6))
                {
                    return true;	//  Windows 7/8/8.1/10
                }
            }

            return false;
        }
    }
}
