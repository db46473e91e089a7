/*
 * Bundles an in-memory document body with its MIME content type for upload. Both values are
 * required, and FromZip labels a stream as a ZIP archive.
 */
using System;
using System.IO;
using System.Net.Http.Headers;

namespace DSMServiceDocuments.DocumentTransfer.Upload
{
    public class DocumentUploadData
    {
        /// <summary>
        /// The upload service sends the whole buffer through ToArray, regardless of the stream's
        /// position.
        /// </summary>
        public MemoryStream Stream { get; }
        public MediaTypeHeaderValue Mime { get; }

        public DocumentUploadData(MemoryStream stream, MediaTypeHeaderValue mime)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (mime == null)
            {
                throw new ArgumentNullException("mime");
            }

            Stream = stream;
            Mime = mime;
        }

        public static DocumentUploadData FromZip(MemoryStream stream)
        {
            return new DocumentUploadData(stream, MediaTypeHeaderValue.Parse("application/zip"));
        }
    }
}
