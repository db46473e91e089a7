/*
 * Holds media content to be uploaded, either an in-memory byte array or a file on disk, with its
 * content type and length. Instances are built only through the two async CreateODataUploadMedia
 * factories, which validate input and, for files, measure the file and open a read stream. Callers
 * read InputStream, ContentType and ContentLength, and ReleaseResource drops the array and closes
 * the file stream. The object reports itself as an upload-media payload but cannot be turned into
 * XML.
 */
namespace SAP.Data.OData.Online
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    public class ODataUploadMedia : IODataUploadMediaResource, IODataPayload, IODataSerializable
    {
        private byte[] byteArray = null;
        private string mediaFilePath = null;
        private string contentType = null;
        private Stream inputStream = null;
        private long contentLength;

        private ODataUploadMedia(byte[] mediaContent, string contentType)
        {
            if (mediaContent == null)
            {
                throw new ArgumentNullException("mediaContent");
            }

            this.byteArray = mediaContent;
            this.contentType = contentType;
            // For byte content the length is the array length and no stream is opened, so
            // InputStream stays null for this form.
            this.contentLength = this.byteArray.Length;
        }

        private ODataUploadMedia(string mediaFilePath, string contentType)
        {
            if (mediaFilePath == null)
            {
                throw new ArgumentNullException("mediaFilePath");
            }

            // An empty path is rejected with the same exception type as a null one.
            if (mediaFilePath.Length == 0)
            {
                throw new ArgumentNullException("mediaFilePath");
            }

            this.mediaFilePath = mediaFilePath;
            this.contentType = contentType;
        }

        public static async Task<ODataUploadMedia> CreateODataUploadMedia(byte[] mediaContent, string contentType)
        {
            ODataUploadMedia odataUploadMediaInstance = new ODataUploadMedia(mediaContent, contentType);

            // The instance is already complete, and Task.Run only hands it back asynchronously.
            // Because the method is async, a null array surfaces as a faulted task rather than a
            // synchronous throw.
            return await Task.Run<ODataUploadMedia>(() =>
            {
                return odataUploadMediaInstance;
            });
        }

        public static async Task<ODataUploadMedia> CreateODataUploadMedia(string mediaFilePath, string contentType)
        {
            ODataUploadMedia odataUploadMediaInstance = new ODataUploadMedia(mediaFilePath, contentType);
            // The existence check runs after the constructor, so a null or empty path fails there
            // first.
            if (!File.Exists(mediaFilePath))
            {
                throw new FileNotFoundException(mediaFilePath);
            }

            odataUploadMediaInstance.contentLength = new FileInfo(mediaFilePath).Length;
            // This stream is opened here and exposed through InputStream; ReleaseResource
            // closes it.
            odataUploadMediaInstance.inputStream = File.Open(mediaFilePath, FileMode.Open, FileAccess.Read);

            return await Task.Run<ODataUploadMedia>(() =>
            {
                return odataUploadMediaInstance;
            });
        }

        public int hashCode()
        {
            if (this.byteArray != null)
            {
                // Arrays do not override GetHashCode, so this hash is based on the array
                // reference, not its contents.
                return this.byteArray.GetHashCode();
            }
            else
            {
                return mediaFilePath.GetHashCode();
            }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <value>
        /// The stream.
        /// </value>
        public Stream InputStream
        {
            get
            {
                return this.inputStream;
            }
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>
        /// The content type.
        /// </value>
        public string ContentType
        {
            get
            {
                return this.contentType;
            }
        }

        /// <summary>
        /// Gets the length of the content.
        /// </summary>
        /// <value>
        /// The length of the content.
        /// </value>
        public long ContentLength
        {
            get
            {
                return this.contentLength;
            }
        }

        /// <summary>
        /// Releases the resource.
        /// </summary>
        public void ReleaseResource()
        {
            // The array reference is cleared and the file stream is closed; ContentLength stays as
            // it is.
            this.byteArray = null;
            if (this.inputStream != null)
            {
                this.inputStream.Dispose();
                this.inputStream = null;
            }
        }

        public ODataType PayloadType
        {
            get
            {
                return ODataType.ODATA_UPLOADMEDIA;
            }
        }

        public XElement ToXml()
        {
            // This always throws, because this payload has no XML form.
            throw new NotSupportedException("Upload media cannot be serialized to XML.");
        }
    }
}
