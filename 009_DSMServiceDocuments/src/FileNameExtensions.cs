using System.IO;
using System.Linq;

namespace DSMServiceDocuments
{
    /// <summary>
    /// File name helpers for the generated reports.
    /// </summary>
    public static class FileNameExtensions
    {
        /// <summary>
        /// Drops the characters a file name cannot hold, so a title built from document, device and
        /// customer values can be used as a name.
        /// </summary>
        public static string RemoveInvalidFileNameCharacters(this string fileName)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return fileName == null ? null : new string(fileName.Where(c => !invalid.Contains(c)).ToArray());
        }
    }
}
