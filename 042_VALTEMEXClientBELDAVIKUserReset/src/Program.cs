using System;
using System.IO;
using System.Diagnostics;

namespace VALTEMEX.Client.BELDAVIK.UserReset
{
    class Program
    {
        static void Main(string[] args)
        {
            // Relative path, so this resolves against the current working directory, not the
            // executable's folder; started elsewhere it finds no config and does nothing.
            DirectoryInfo configDir = new DirectoryInfo("config");
            DirectoryInfo appDataDir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Synerex Alnolor\DSM\Config"));
            bool userConfigDir = configDir.Exists || appDataDir.Exists;

            // we do not want to leave the DSM in a state where it has to ask for a Database reset
            // so we make sure it is terminated before any Databasreset is taking place
            if (userConfigDir)
            {
                // Kills every process named DSM and waits for it to exit, so its files are released
                // before deletion starts.
                foreach (Process p in Process.GetProcessesByName("DSM"))
                {
                    p.Kill();
                    p.WaitForExit();
                }

                if(configDir.Exists)
                    ClearConfigDirectory(configDir);

                if (appDataDir.Exists)
                    ClearConfigDirectory(appDataDir);

                // set process parameters
                ProcessStartInfo start = new ProcessStartInfo();
                // Also resolved relative to the working directory.
                start.FileName = "DatabaseReset.exe";

                // execute Databasereset
                using (Process p = Process.Start(start))
                    p.WaitForExit();
            }
        }

        private static void ClearConfigDirectory(DirectoryInfo configDir)
        {
            foreach (FileInfo file in configDir.GetFiles("*.xml"))
            {
                string fileName = file.Name;
                // files matching the pattern of a BUTLER symbol/user file and the user list are deleted
                if (Char.IsLetter(fileName, 0) && Char.IsLetter(fileName, 1) && Char.IsNumber(fileName, 2) && Char.IsNumber(fileName, 3) && Char.IsNumber(fileName, 4) && Char.IsNumber(fileName, 5)
                    || fileName.Equals("DSMUsers.xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    file.Delete();
                }
            }
        }
    }
}
