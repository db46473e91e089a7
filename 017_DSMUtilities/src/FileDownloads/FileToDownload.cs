/*
 * Holds the description and result of one download: source URL, target path, name, sizes, success
 * flag and caller-owned metadata. Its static helper gives a SHA-1 checksum of a file on disk, so a
 * saved file's content can be compared by hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DSMUtilities.FileDownloads
{
    public class FileToDownload : IFileToDownload
    {
        private Uri url;
        private string saveToPath;
        private string fileName;
        private int amountOfDataDownloaded;
        private int downloadSize;
        private bool wasDownloadSuccessful;
        private Object metadata;

        public Uri Url
        {
            get { return url; }
            set { url = value; }
        }

        public string SaveToPath
        {
            get { return saveToPath; }
            set { saveToPath = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int AmountOfDataDownloaded
        {
            get { return amountOfDataDownloaded; }
            set { amountOfDataDownloaded = value; }
        }

        public int DownloadSize
        {
            get { return downloadSize; }
            set { downloadSize = value; }
        }

        public bool WasDownloadSuccessful
        {
            get { return wasDownloadSuccessful; }
            set { wasDownloadSuccessful = value; }
        }

        public Object Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        /// <summary>
        /// This will generate the hash/checksum of the file
        /// </summary>
        /// <param name="filePath">File we want to hash</param>
        /// <returns>The hash for the file</returns>
        public static string CalculateFileSha1Checksum(string filePath)
        {
            // A missing file gives null rather than an exception, so callers must tell "no file"
            // from a real checksum.
            if (!File.Exists(filePath))
                return null;

            string hashCheckSum;
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                // The whole file is read into memory at once; the 20-byte SHA-1 digest becomes a
                // 28-character Base64 string.
                hashCheckSum = Convert.ToBase64String(sha1.ComputeHash(File.ReadAllBytes(filePath)));
            }

            return hashCheckSum;
        }
    }
}
