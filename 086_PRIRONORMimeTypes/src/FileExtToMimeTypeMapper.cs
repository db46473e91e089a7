/*
 * Looks up the MIME type for a file extension in a fixed table that ignores case, and returns null
 * when the extension is empty or not listed.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.MimeTypes
{
    /// <summary>
    /// Maps a file extension, given without the dot (e.g. "pdf"), to its MIME type.
    /// </summary>
    public static class FileExtToMimeTypeMapper
    {
        /// <summary>
        /// The ignore-case comparer lets "PDF" and "Pdf" find the same entry. Several extensions
        /// share one type: htm and html both give text/html.
        /// </summary>
        private static readonly Dictionary<string, string> ExtToMimeType = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "pdf", "application/pdf" },
            { "xml", "application/xml" },
            { "json", "application/json" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "xls", "application/vnd.ms-excel" },
            { "rpt", "application/x-rpt" },
            { "zip", "application/zip" },
            { "txt", "text/plain" },
            { "csv", "text/csv" },
            { "htm", "text/html" },
            { "html", "text/html" },
            { "png", "image/png" },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "gif", "image/gif" },
            { "bmp", "image/bmp" },
            { "tif", "image/tiff" },
            { "tiff", "image/tiff" },
            { "db", "application/x-sqlite3" },
        };

        /// <summary>
        /// Returns null for an unknown or empty extension.
        /// </summary>
        public static string TryFindMimeTypeByExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return null;
            // TrimStart removes every leading dot, so ".pdf" gives application/pdf just as "pdf"
            // does, and "." alone trims to nothing and gives null. Spaces are not stripped, so "
            // pdf" finds nothing.
            return ExtToMimeType.TryGetValue(extension.TrimStart('.'), out var mimeType) ? mimeType : null;
        }
    }
}
