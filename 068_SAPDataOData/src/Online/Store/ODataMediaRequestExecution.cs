namespace SAP.Data.OData.Online.Store
{
    using SAP.Data.OData.Store;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Class which manages the execution of a OData request asynchronously
    /// </summary>
    public class ODataMediaRequestExecution : IODataMediaRequestExecution
    {
        /// <summary>
        /// Unique ID asigned to the request 
        /// </summary>
        protected string uniqueId;
        /// <summary>
        /// Opended Request
        /// </summary>
        internal ODataRequest request;

        /// <summary>
        /// URL of the service operation
        /// </summary>
        private Uri url;
                                
        /// <summary>
        /// Creates a new instance of <see cref="ODataMediaRequestExecution"/>.
        /// </summary>
        /// <param name="odataRequest">Opened Request</param>
        internal ODataMediaRequestExecution(ODataRequest odataRequest)
        {
            // The request must exist, since its Uri is read and the download starts right here.
            if (odataRequest == null)
            {
                throw new ArgumentNullException("odataRequest");
            }

            this.request = odataRequest;
            this.url = this.request.Uri;

            // The download begins as soon as the object is built; callers follow it only through
            // Response and Status.
            this.Response = this.request.StartMediaAsync();
        }

        /// <summary>
        /// Task which performs the request operation
        /// </summary>
        public Task<IODataDownloadMediaResource> Response { get; private set; }

        /// <summary>
        /// Gets the unique ID generated for this execution
        /// </summary>
        public string UniqueId
        {
            // Nothing in this class assigns uniqueId, so it is null unless a derived class sets
            // it.
            get
            {
                return uniqueId;
            }
        }
        
        /// <summary>
        /// Gets the current request status
        /// </summary>
        public TaskStatus Status
        {
            // Reflects the live state of the started download task, so it can change between
            // reads.
            get { return this.Response.Status; }
        }
                
        /// <summary>
        /// URL of the opened <see cref="ODataRequest"/>.
        /// </summary>
        public Uri Url
        {
            // Captured at construction, so it stays the address the download was started with.
            get { return this.url; }            
        }                
    }
}
