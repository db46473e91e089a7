/*
 * Stores client log entries as text files in isolated storage and reads or deletes them again.
 * Writes, reads, deletes and file rollover all take the same static lock, and each call opens and
 * disposes its own store. A folder under "logs" is derived from each logger id. The shared current
 * file name is used in every folder, so rolling it over switches all loggers to new files at their
 * next write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SAP.Supportability.Logging
{
    /// <summary>
    /// Keeps the log files in isolated storage: one folder a logger id under "logs", one line an entry. Each
    /// folder writes to its current file until <see cref="FinishCurrentLogFile"/> starts new ones.
    /// </summary>
    internal static class ClientLogEntryFileWriter
    {
        private const string logsFolder = "logs";
        private const string defaultFolder = "default";
        private const string fileExtension = ".log";

        private static readonly object fileLock = new object();
        /// <summary>
        /// Holds one name for all logger folders; an Append open of a name not yet present creates
        /// the file.
        /// </summary>
        private static string currentFileName = NewFileName();

        public static void WriteEntry(IClientLogEntry logEntry)
        {
            var entry = logEntry as ClientLogEntry;
            // Entries that are not a ClientLogEntry have no logger id and land in the default
            // folder.
            string folder = FolderPath(entry != null ? entry.LoggerId : null);
            string line = logEntry.ToString();

            lock (fileLock)
            {
                using (var store = GetStore())
                {
                    if (!store.DirectoryExists(folder))
                    {
                        store.CreateDirectory(folder);
                    }

                    // FileShare.Read lets a concurrent reader see the file while this append is
                    // open.
                    using (var file = store.OpenFile(folder + "/" + currentFileName, FileMode.Append, FileAccess.Write, FileShare.Read))
                    using (var writer = new StreamWriter(file, new UTF8Encoding(false)))
                    {
                        writer.Write(line);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the entries of one logger (all loggers when <paramref name="loggingFolderName"/> is null) whose
        /// severity is <paramref name="minimumLogLevel"/> or more severe, oldest first.
        /// </summary>
        public static Task<IReadOnlyList<IClientLogEntry>> LoadEntriesAsync(string loggingFolderName, ClientLogLevel minimumLogLevel)
        {
            return Task.Run(() =>
            {
                var entries = new List<ClientLogEntry>();
                lock (fileLock)
                {
                    using (var store = GetStore())
                    {
                        if (!store.DirectoryExists(logsFolder))
                        {
                            return new List<IClientLogEntry>();
                        }

                        // Logger folders are listed as bare names, so the "logs" prefix is added
                        // to make them store paths.
                        var folders = loggingFolderName != null
                            ? new[] { FolderPath(loggingFolderName) }
                            : store.GetDirectoryNames(logsFolder + "/*").Select(name => logsFolder + "/" + name).ToArray();

                        // Skips a requested logger folder that was never created, so an unknown
                        // logger yields an empty list instead of an error.
                        foreach (var folder in folders.Where(store.DirectoryExists))
                        {
                            foreach (var fileName in store.GetFileNames(folder + "/*" + fileExtension))
                            {
                                using (var file = store.OpenFile(folder + "/" + fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                using (var reader = new StreamReader(file, Encoding.UTF8))
                                {
                                    string line;
                                    while ((line = reader.ReadLine()) != null)
                                    {
                                        var entry = ClientLogEntry.Parse(line);
                                        // Keeps entries whose severity value is at most the given
                                        // level; lines Parse cannot read come back as null and are
                                        // dropped.
                                        if (entry != null && entry.Severity <= minimumLogLevel)
                                        {
                                            entries.Add(entry);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Sorting by entry time merges the loggers' files into one timeline.
                return (IReadOnlyList<IClientLogEntry>)entries.OrderBy(e => e.EntryDateTime).Cast<IClientLogEntry>().ToList();
            });
        }

        /// <summary>
        /// Deletes the log files, but with <paramref name="keepCurrentFiles"/> the files still being written to.
        /// </summary>
        public static Task DeleteLogFilesAsync(bool keepCurrentFiles = false)
        {
            return Task.Run(() =>
            {
                lock (fileLock)
                {
                    using (var store = GetStore())
                    {
                        if (!store.DirectoryExists(logsFolder))
                        {
                            return;
                        }

                        foreach (var name in store.GetDirectoryNames(logsFolder + "/*"))
                        {
                            string folder = logsFolder + "/" + name;
                            // Takes every file in the folder, not only ".log" files.
                            foreach (var fileName in store.GetFileNames(folder + "/*"))
                            {
                                // With keepCurrentFiles, a file whose name matches the shared
                                // current name is kept in every folder; all others are deleted.
                                if (!keepCurrentFiles || fileName != currentFileName)
                                {
                                    store.DeleteFile(folder + "/" + fileName);
                                }
                            }

                            // A folder is removed only once nothing is left in it, so a folder
                            // holding a kept current file stays.
                            if (store.GetFileNames(folder + "/*").Length == 0)
                            {
                                store.DeleteDirectory(folder);
                            }
                        }
                    }
                }
            });
        }

        public static void FinishCurrentLogFile()
        {
            lock (fileLock)
            {
                // Taken under the lock so a write already in progress ends in the old file and the
                // next write starts the new one.
                currentFileName = NewFileName();
            }
        }

        private static IsolatedStorageFile GetStore()
        {
            // Scoped by user, domain and assembly, so another assembly or user gets a separate
            // store.
            return IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
        }

        private static string FolderPath(string loggerId)
        {
            // A null or empty id maps to "default", the same folder as a logger whose id is
            // literally "default".
            string name = string.IsNullOrEmpty(loggerId) ? defaultFolder : loggerId;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                // Each character not allowed in a file name becomes '_', so an id such as "a/b" is
                // stored in "logs/a_b".
                name = name.Replace(c, '_');
            }

            return logsFolder + "/" + name;
        }

        private static string NewFileName()
        {
            // Seventeen-digit UTC time to the millisecond, then a 32-digit hex GUID, so names sort
            // by creation time and two calls in the same millisecond still differ.
            return DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N") + fileExtension;
        }
    }
}
