/*
 * Holds the metadata sent with a generated PDF when it is copied to readable storage.
 * `PrintoutsManager.Finish` fills it from the request header, customer, primary device and the
 * generated PDF path.
 */
namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager
{
    public class CopyFileToReadableStorageRequest
    {
        public string CertificateId
        {
            get;
            set;
        }

        public string DeviceSerialNo
        {
            get;
            set;
        }

        public string DeviceModelName
        {
            get;
            set;
        }

        public string CustomerName
        {
            get;
            set;
        }

        /// <summary>
        /// Path of the file to copy; the manager sets it to the generated PDF.
        /// </summary>
        public string SourceFilePath
        {
            get;
            set;
        }
    }
}
