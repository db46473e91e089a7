/*
 * Builds an in-memory zip package for one document: each file in Files is copied in as its own
 * entry, and then the manifest object itself is serialized to JSON and added as a final entry.
 * Callers must fill DocumentID, Files and the other properties first, because PackageToStream
 * reads them directly and throws if a listed file is missing or empty. The returned MemoryStream
 * is rewound to position zero and belongs to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace DSMServiceDocuments.DocumentTransfer.Manifest
{
    public class DocumentManifest
    {
        public const string ManifestFileName = "DocumentManifest.json";

        /// <summary>
        /// When the zip library's default code page is one of these values, entry names are
        /// switched to UTF-8 before zipping.
        /// </summary>
        private static readonly int[] UnsupportedCodePages = { 1, 2, 3, 42 };

        public string DocumentID { get; set; }
        public bool Canceled { get; set; }
        public int? Revision { get; set; }

        public MetaData Meta { get; set; }

        public List<FileManifest> Files { get; set; }

        public MemoryStream PackageToStream(int compressionLevel = 5)
        {
            // ZipConstants.DefaultCodePage is static library state, so this switch also applies to
            // every later zip created in the process.
            if (UnsupportedCodePages.Contains(ZipConstants.DefaultCodePage))
            {
                ZipConstants.DefaultCodePage = Encoding.UTF8.CodePage;
            }

            var stream = new MemoryStream();

            using (var zipStream = new ZipOutputStream(stream))
            {
                zipStream.SetLevel(compressionLevel);
                // A single 4096-byte buffer is reused for the copy of every entry, including the
                // manifest.
                var buffer = new byte[4096];

                //AddFile.
                foreach (var file in Files)
                {
                    var fileInfo = new FileInfo(file.FullName);

                    if (!fileInfo.Exists)
                    {
                        throw new FileNotFoundException($"Couldn't find file in role {file.Role} for document {DocumentID}", file.FullName);
                    }

                    // Empty files are rejected with the same exception type as missing ones, so
                    // the package is never built with a zero-length entry.
                    if(fileInfo.Length == 0)
                    {
                        throw new FileNotFoundException($"Couldn't zip empty file in role {file.Role} for document {DocumentID}", file.FullName);
                    }

                    var entry = new ZipEntry(file.FileName) { DateTime = DateTime.UtcNow };
                    zipStream.PutNextEntry(entry);
                    using (var fileStream = File.OpenRead(file.FullName))
                    {
                        StreamUtils.Copy(fileStream, zipStream, buffer);
                    }
                    zipStream.CloseEntry();
                }

                //add document manifest.
                var serializedManifest = JsonConvert.SerializeObject(this, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
                // The manifest goes in after all file entries, so it is always the last entry;
                // null properties such as an unset Revision are omitted from its JSON.
                zipStream.PutNextEntry(new ZipEntry(ManifestFileName) { DateTime = DateTime.UtcNow });
                using (var manifestStream = new MemoryStream(Encoding.UTF8.GetBytes(serializedManifest)))
                {
                    StreamUtils.Copy(manifestStream, zipStream, buffer);
                }
                zipStream.CloseEntry();
                // Without this, disposing the ZipOutputStream at the end of the using block would
                // also close the MemoryStream, and it could not be rewound and returned.
                zipStream.IsStreamOwner = false;
                zipStream.Finish();
            }

            stream.Position = 0;
            return stream;
        }
    }
}
