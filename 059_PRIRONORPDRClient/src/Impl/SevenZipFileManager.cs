/*
 * Extracts every entry of a 7z archive into a target folder and refuses any entry whose path
 * resolves outside that folder. Entries are handled in archive order: folder entries are created,
 * file entries are written along with their parent folders, and the counts of each are logged at
 * the end. The logger defaults to a no-op instance and can be replaced through the property.
 */
using System;
using System.IO;
using Castle.Core.Logging;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;

namespace PRIRONOR.PDR.Client.Impl
{
    public class SevenZipFileManager : ICompressedFileManager
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public void Decompress(string compressedFilePath, string targetFolder)
        {
            Logger.Info($"Decompressing file {compressedFilePath} to {targetFolder} using 7zip.");
            var filesDecompressed = 0;
            var foldersDecompressed = 0;

            // The trailing separator stops the prefix test below from matching a sibling folder;
            // without it, a root of C:\out would accept C:\outside\a.txt.
            var rootPath = Path.GetFullPath(targetFolder);
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                rootPath += Path.DirectorySeparatorChar;
            }

            using (var archive = SevenZipArchive.Open(compressedFilePath))
            using (var reader = archive.ExtractAllEntries())
            {
                while (reader.MoveToNextEntry()) {
                    // GetFullPath collapses ".." segments, so a key like "../x" resolves to the
                    // target's parent and fails the check.
                    var name = Path.GetFullPath(Path.Combine(targetFolder, reader.Entry.Key));
                    // The second test accepts an entry that resolves to the root itself, which
                    // lacks the trailing separator. Both comparisons ignore case.
                    if (!name.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(name + Path.DirectorySeparatorChar, rootPath, StringComparison.OrdinalIgnoreCase)) {
                        throw new InvalidDataException(
                            $"Archive entry {reader.Entry.Key} resolves outside of target folder {targetFolder}.");
                    }

                    Logger.Debug($"Handling entry {name}");

                    if (reader.Entry.IsDirectory) {
                        Logger.Debug($"Entry {name} is a directory. Creating.");
                        Directory.CreateDirectory(name);
                        foldersDecompressed++;
                    } else {
                        Logger.Debug($"Entry {name} is a file. Writing.");
                        // FileMode.Create overwrites existing files. The parent folder is created
                        // here, so a file listed before its folder entry is still written.
                        Directory.CreateDirectory(Path.GetDirectoryName(name));
                        using (var fs = new FileStream(name, FileMode.Create, FileAccess.Write)) {
                            reader.WriteEntryTo(fs);
                        }

                        filesDecompressed++;
                    }
                }
            }

            Logger.Info(
                $"File {compressedFilePath} decompressed to {targetFolder}. {filesDecompressed} files, {foldersDecompressed} folders.");
        }
    }
}
