using Microsoft.Data.Edm;
using Microsoft.Data.OData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using SAP.Net.Extensions;
using SAP.Net.Http;
using SAP.Data.OData.Store;
using SAP.Data.OData.Metadata;
using HttpClient = SAP.Net.Http.HttpClient;

namespace SAP.Data.OData.Online.Store
{
    #region ODataStore

    /// <summary>
    /// The OData store class is an implementation of the IODataStore interface that connects to a live backend.
    /// With this implementation, all requests will be executed over HTTP.
    /// </summary>
    public class ODataStore : PropertyChangedNotifier, IODataStore, IDisposable
    {
        #region DATA MEMBERS

        internal static SAP.Supportability.Logging.IClientLogManager logManager = SAP.Supportability.SupportabilityFacade.Instance.ClientLogManager;
 
        /// <summary>
        /// Throws until OpenAsync has assigned the client. Dispose also clears the client, but
        /// every caller runs CheckIfDisposed first.
        /// </summary>
        private void CheckStoreState()
        {
            if (netClient == null)
            {
                throw new InvalidOperationException("OpenAsync method must be called first in order to be able to use the ODataStore instance.");
            }
        }

        // holds entry point to the service
        private Uri baseUri;

        // holds connection over which requests will be routed
        private HttpClient netClient;

        /// <summary>
        /// Store Options to be used when create store.
        /// </summary>
        public class StoreOptions
        {
            public enum ODataContentIdLocation
            {
                /// <summary>
                /// Normally in an odata json payload, the $Content-ID$ segment is located as part of the header
                /// of a multipart section.  For example:
                /// 
                /// --e75fd3af-8a40-4f06-88f8-228a508a19a3_Content-Type: application/http
                /// Content-Transfer-Encoding: binary
                /// Content-ID:$1
                /// 
                /// POST Products HTTP/1.1
                /// 
                /// {
                /// "Categories": "Food, Tools",
                /// "Description": "Description",
                /// "ID": 9645789,
                /// "Name": "Widget",
                /// "ReleaseDate": "/Date(1442294400000)/",
                /// "Photo@odata.mediaContentType": "image/jpeg; charset=utf-8",
                /// "$Content-ID$": "product",
                /// "$Photo-ContentId$": "product_photo"
                /// }
                /// 
                /// </summary>
                ODataContentIdLocationMultipart,

                /// <summary>
                /// This location aligns more with Microsoft, where the Content-ID is part of the payload
                /// and not the header.
                /// 
                /// --batch_646ec500-57d2-4cdd-8628-6bca5bbdcccb_changeset_ac2796da-d31c-4b23-bafd-15fd2ba30c7f
                /// Content-Transfer-Encoding: binary
                /// Content-Type: multipart/mixed; boundary=5e077bd4-8484-4a6d-b585-9da44eb71dd8_
                /// 
                /// --5e077bd4-8484-4a6d-b585-9da44eb71dd8_
                /// 
                /// POST Employees HTTP/1.1
                /// 
                /// {
                /// "CreatedAt": "/Date(1467343774506)",
                /// "EmployeeID": 1024,
                /// "EndDate": "/Date(1467343774506)",
                /// "FirstName": "Sue",
                /// "LastName": "Jane",
                /// "StartDate": "/Date(1467343774506)",
                /// "Status": "Active",
                /// "ToBenefits": null,
                /// "Layout" : {
                ///             "$Content-ID$": "layout",
                /// }
                /// }
                /// 
                /// --5e077bd4-8484-4a6d-b585-9da44eb71dd8_--
                /// 
                /// </summary>
                ODataContentIdLocationSingle,
            }

            /// <summary>
            /// ODataStore format of entities communicated with backend. Default: Xml
            /// </summary>
            public EntityFormat RequestFormat { get; set; }

            /// <summary>
            /// Boolean that indicates if acccess to server data among different sessions is enabled. Default: false
            /// </summary>
            public bool UseCache { get; set; }

            /// <summary>
            /// Upper bound for cached request/response pairs. Default: 10000
            /// </summary>
            public uint CacheSize { get; set; }

            /// <summary>
            /// When the cache size is exceeded, the percentage of entries to remove. Remove entries to bring the cache size below this percentage. Default: 70 
            /// </summary>
            public uint CacheCleanupPercent { get; set; }

            /// <summary>
            /// Encryption key used for the cache.
            /// </summary>
            public string EncryptionKey { get; set; }

            /// <summary>
            /// Determines where the Content-Id is located when parsing the odata payload.  See
            /// the ODataContentIdLocation enumeration for more details.  Default is to support
            /// json payload normal locations.
            /// </summary>
            public ODataContentIdLocation ContentIdLocation { get; set; }

            /// <summary>
            /// Maximum number of bytes to be buffer when reading the contents of a message. Default is 5242880 (5 MB).
            /// </summary>
            public long MaxReceivedMessageSize;

            /// <summary>
            /// Constructs a new StoreOptions instance with default values
            /// </summary>
            public StoreOptions()
            {
                RequestFormat = EntityFormat.Xml;
                UseCache = false;
                CacheSize = 10000;
                CacheCleanupPercent = 70;
                MaxReceivedMessageSize = 5242880;
                ContentIdLocation = ODataContentIdLocation.ODataContentIdLocationMultipart;
            }
        }

        /// <summary>
        /// Format of entities communicated with the backend.
        /// </summary>
        public enum EntityFormat
        {
            /// <summary>
            /// Indicates Json format.
            /// </summary>
            Json,

            /// <summary>
            /// Indicates Xml format.
            /// </summary>
            Xml
        }

        /// <summary>
        /// Indicates interaction format between client and server. Set it to true to support reading delta entities in the responses from the server to which the deltaLinks are appended. The flag is not supported in OfflineOData
        /// </summary>
        public bool ShouldProcessDeltaPaths { get; set; }

        /// <summary>
        /// ODataStore format of entities communicated with backend. It defaults to xml, but can be changed to Json. 
        /// </summary>
        [Obsolete("entintyFormat is deprecated, please use storeOptions instead.")]
        protected EntityFormat entityFormat = EntityFormat.Xml;

        /// <summary>
        /// contains all store options
        /// </summary>
        protected StoreOptions storeOptions = new StoreOptions() { RequestFormat = EntityFormat.Xml };

        // Store metadata location
        private ODataStorePersister storePersister;

        // Store identifier
        private Guid storeId;

        // signifies metadata received from backend
        private IODataMetadata metadata;

        private bool disposed;
        private bool isPassive;
        /// <summary>
        /// Holds the options of the last Schedule method that stored them. A direct ScheduleRequest
        /// call reuses whatever is left here, and null counts as "use the cache".
        /// </summary>
        private Dictionary<string, string> requestOptions = new Dictionary<string, string>();

        #endregion

        #region CTOR & INIT

        /// <summary>
        /// Constructs a new urlconnection and initializes the BaseUri.
        /// </summary>
        /// <param name="serviceUri">URI pointing to OData service</param>
        /// <param name="entintyFormat">Enum specifying value format of entities communicated with backend</param>
        [Obsolete("ODataStore(string serviceUri, EntityFormat entintyFormat) is deprecated, please use ODataStore(string serviceUri, StoreOptions storeOptions) instead.")]
        public ODataStore(string serviceUri, EntityFormat entintyFormat = EntityFormat.Xml) : 
            this(new Uri(serviceUri), new StoreOptions() { RequestFormat = entintyFormat })
        { }

        /// <summary>
        /// Constructs a new urlconnection and initializes the BaseUri.
        /// </summary>
        /// <param name="serviceUri">URI pointing to OData service</param>
        /// <param name="storeOptions">Contains all store options</param>
        public ODataStore(string serviceUri, StoreOptions storeOptions) :
            this(new Uri(serviceUri), storeOptions)
        { }

        /// <summary>
        /// ODataStore constructor.
        /// </summary>
        /// <param name="serviceUri"> Uri pointing to OData service </param>
        /// <param name="entityFormat">Obsolete. Specifies interchange encoding to be used for transferring data from the source to the synchronization endpoint.</param>
        [Obsolete("ODataStore(Uri serviceUri, EntityFormat entintyFormat) is deprecated, please use ODataStore(Uri serviceUri, StoreOptions storeOptions) instead.")]
        public ODataStore(Uri serviceUri, EntityFormat entityFormat = EntityFormat.Xml) :
            this(serviceUri, new StoreOptions() { RequestFormat = entityFormat })
        { }

        /// <summary>
        /// Constructs a new urlconnection and initializes the BaseUri.
        /// </summary>
        /// <param name="serviceUri">Uri pointing to OData service</param>
        /// <param name="storeOptions">Contains all store options</param>
        public ODataStore(Uri serviceUri, StoreOptions storeOptions)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException("serviceUri");
            }

            // A null options object is replaced by defaults: XML format, no cache, 10000 entries,
            // 70 percent cleanup, a 5242880-byte message limit and the multipart Content-ID
            // location.
            if (storeOptions == null)
            {
                storeOptions = new StoreOptions() { RequestFormat = EntityFormat.Xml };
            }

            // pre-append base uri
            baseUri = serviceUri.AbsoluteUri.EndsWith("/") ? serviceUri : new Uri(serviceUri.AbsoluteUri + "/");
            // The caller's StoreOptions object is kept by reference, not copied. IsCacheEnabled
            // writes back into its UseCache, and changes the caller makes to it after construction
            // are seen by this store.
            this.storeOptions = storeOptions;
            this.storePersister = new ODataStorePersister();
            // A new id for each instance, recorded with baseUri whenever the store is persisted.
            storeId = Guid.NewGuid();
        }

        /// <summary>
        /// Opens connection to OData service and parses metadata.
        /// </summary>
        /// <param name="httpClient">HttpClient to use for this connection. If null, a default SAP.Net.Http.HttpClient would be used.</param>
        /// <param name="cancellationToken">CancellationToken to cancel the opening of the store.</param>
        /// <returns>An awaitable task.</returns>
        public async Task OpenAsync(HttpClient httpClient, CancellationToken cancellationToken)
        {
            await InternalOpenAsync(httpClient, cancellationToken);
        }

        /// <summary>
        /// Opens connection to OData service and parses metadata.
        /// </summary>
        /// <param name="httpClient">HttpClient to use for this connection. If null, a default SAP.Net.Http.HttpClient would be used.</param>
        /// <returns>An awaitable task.</returns>
        public async Task OpenAsync(HttpClient httpClient = null)
        {
            // Without a token, the GetAsync overloads that take no token are used.
            await this.InternalOpenAsync(httpClient);
        }

        /// <summary>
        /// Opens connection to OData service and parses metadata.
        /// </summary>
        /// <param name="httpClient">HttpClient to use for this connection. If null, a default SAP.Net.Http.HttpClient would be used.</param>
        /// <param name="cancellationToken">An optional CancellationToken to cancel the opereation.</param>
        /// <returns>An awaitable task.</returns>
        private async Task InternalOpenAsync(HttpClient httpClient = null, CancellationToken? cancellationToken = default(CancellationToken?))
        {
            // A disposed store cannot be opened again.
            CheckIfDisposed();
            
            // initializes connection
            netClient = httpClient ?? new HttpClient();

            // hookup credentials
            if (Credentials != null)
            {
                // Credentials are copied to the client only here, so setting Credentials after
                // OpenAsync does not reach the client through this class.
                netClient.PasswordCredential = Credentials;
            }

            // retrieve service document (to make sure we successfully connect to a valid odata service)
            using (HttpResponseMessage svcDocResponse = await (cancellationToken.HasValue ? netClient.GetAsync(baseUri, cancellationToken.Value) : netClient.GetAsync(baseUri)))
            {
                // The service document is requested only to check that the endpoint answers, and
                // its body is not parsed. The metadata request is built only after this check.
                svcDocResponse.EnsureSuccessStatusCodeWithResponse();
                Uri metadataUri = new UriBuilder(baseUri) { Path = baseUri.LocalPath + (baseUri.LocalPath.EndsWith("/") ? "" : "/") + "$metadata" }.Uri;

                // retrieve metadata
                using (HttpResponseMessage metaDocResponse = await (cancellationToken.HasValue ? netClient.GetAsync(metadataUri, cancellationToken.Value) : netClient.GetAsync(metadataUri)))
                {
                    metaDocResponse.EnsureSuccessStatusCodeWithResponse();

                    // The responses must be disposed of or else they will not be closed of properly.  Meaning they will be returned
                    // to the service pool by the process exist until after the client close the http connection.
                    using (new ODataResponseMessage(svcDocResponse))
                    {
                        // parse metadata
                        using (ODataResponseMessage metaDocODataResponse = new ODataResponseMessage(metaDocResponse))
                        {
                            // The body is parsed into the model here and read again as text for
                            // the XML root below.
                            IEdmModel metadata = Parsers.ParseMetadata(metaDocODataResponse);

                            // Workaround: Convert the metadata payload to XDcoument in order to write it to
                            // the database.  This allows us to avoid having to serialize the IEdmModel to
                            // our database.
                            string metadataXml = await metaDocResponse.Content.ReadAsStringAsync();
                            // XDocument.Parse throws XmlException on a body that is not
                            // well-formed XML, and Metadata then keeps its previous value.
                            XDocument xdoc = XDocument.Parse(metadataXml);

                            // Metadata is replaced only after both requests and both parses have
                            // succeeded.
                            this.Metadata = new ODataMetadata(metadata)
                            {
                                root = xdoc.Root
                            };
                        }
                    }
                }
            }

            // Connect to the local store if the caller wants it.
            if (storeOptions.UseCache)
            {
                // create the store
                ODataPayloadCache odataPayloadCache = await ODataPayloadCache.CreateCacheAsync(baseUri.ToString(),
                                                                                                    storeOptions.EncryptionKey,
                                                                                                    storeOptions.CacheCleanupPercent,
                                                                                                    this.Metadata,
                                                                                                    storeOptions.CacheSize);
                // The persisted record, keyed by baseUri, is what makes the static
                // ResetCacheAsync(string) refuse to remove this cache. CloseCache and Dispose
                // remove it again.
                Cache = odataPayloadCache;
                storePersister.PersistStore(baseUri.ToString(), storeId);
            }
        }

        #endregion

        public IODataRequestExecution ScheduleRequest(IODataRequestParameters requestParameters)
        {
            CheckIfDisposed();
            CheckStoreState();

            if (requestParameters is IODataRequestParametersSingle)
            {
                var requestParametersSingle = requestParameters as IODataRequestParametersSingle;

                // request resourcepath is appended to baseUri)
                string requestPath = (requestParametersSingle == null) ? "" : requestParametersSingle.ResourcePath;

                #region check for queryoption in url
                string requestQueryOption = null;
                // Only the first '?' separates path from query, and later ones stay in the query.
                // "Products?$filter=Name eq 'a?b'" gives path "Products" and query "$filter=Name
                // eq 'a?b'".
                if (requestPath.Contains('?'))
                {
                    var splitPath = requestPath.Split('?');
                    requestPath = splitPath[0];
                    requestQueryOption = string.Join("?", splitPath.Skip(1));
                }
                #endregion

                #region check for ODES
                Uri requestUri = new Uri(requestPath, System.UriKind.RelativeOrAbsolute);
                // An absolute path is given baseUri's scheme and then made relative to baseUri,
                // so it can be joined to the base path below.
                if (requestUri.IsAbsoluteUri)
                {
                    // if static Proxy or TSL configured, change scheme in the absoluteUri for ODES
                    UriBuilder uriBuider = new UriBuilder(requestPath);
                    uriBuider.Scheme = baseUri.Scheme;
                    requestPath = baseUri.MakeRelativeUri(uriBuider.Uri).ToString();
                }
                #endregion

                // requestPath is appended as text to baseUri's path rather than resolved against
                // it, and Query replaces any query baseUri had. With base path "/svc/" and
                // "Products(1)" the path becomes "/svc/Products(1)".
                Uri absUri = new UriBuilder(baseUri) { Path = baseUri.LocalPath + (baseUri.LocalPath.EndsWith("/") ? "" : "/") + requestPath, Query = requestQueryOption }.Uri;

                // create the request
                var odataRequest = new ODataRequest(
                    netClient,
                    absUri,
                    baseUri,
                    (ODataMetadata)metadata,
                    new ODataRequest.ODataRequestInfo() { Mode = requestParametersSingle.Mode, Payload = requestParametersSingle.Payload, RequestParameters = requestParametersSingle, Etag = requestParametersSingle.Etag, 
                            EntityFormat = storeOptions.RequestFormat, ShouldProcessDeltaPaths = ShouldProcessDeltaPaths, MaxReceivedMessageSize = storeOptions.MaxReceivedMessageSize, ContentIdLocation = storeOptions.ContentIdLocation });
               
                // set cache handle to request
                odataRequest.Cache = Cache;
                // Evaluated now, so this request keeps its setting even if later Schedule calls
                // store different options.
                odataRequest.UseCache = IsRequestUseCache();

                // asking for $metadata request
                if (requestParametersSingle.ResourcePath.StartsWith("$metadata"))
                {
                    // only get is allowed for metadata request
                    if (!requestParametersSingle.ResourcePath.Equals("$metadata") || requestParametersSingle.Mode != RequestMode.Read)
                    {
                        throw new ArgumentException("Invalid request URL", "ResourcePath");
                    }

                    // direct to metadata execution
                    return new ODataRequestExecution(metadata, odataRequest, this.IsCacheEnabled, this.isPassive, this.Cache);
                }

                // if in passive mode, do not make the actually request over network
                return new ODataRequestExecution(requestParameters, odataRequest, this.IsCacheEnabled, this.isPassive, this.Cache);
            }

            // else request for batch
            IODataRequestParametersBatch requestBatch = requestParameters as IODataRequestParametersBatch;
            // Batches always go to "$batch" under the service root, for example "/svc/$batch",
            // with baseUri's query kept. No ETag is sent for the batch itself.
            Uri batchUri = new UriBuilder(baseUri) { Path = baseUri.LocalPath + (baseUri.LocalPath.EndsWith("/") ? "" : "/") + "$batch" }.Uri;

            // create the request
            var odataRequestBatch = new ODataRequestBatch(
                netClient,
                batchUri,
                baseUri,
                (ODataMetadata)metadata,
                new ODataRequest.ODataRequestInfo() { Mode = RequestMode.Batch, Payload = requestBatch, RequestParameters = requestBatch, Etag = null, EntityFormat = storeOptions.RequestFormat, 
                                        ShouldProcessDeltaPaths = ShouldProcessDeltaPaths, MaxReceivedMessageSize = storeOptions.MaxReceivedMessageSize, ContentIdLocation = storeOptions.ContentIdLocation });

            // set cache handle to request
            odataRequestBatch.Cache = Cache;
            odataRequestBatch.UseCache = IsRequestUseCache();

            return new ODataRequestExecution(requestParameters, odataRequestBatch, this.IsCacheEnabled, this.isPassive, this.Cache);
        }

        public IODataRequestExecution ScheduleReadEntitySet(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.EntitySet));
        }

        public IODataRequestExecution ScheduleReadEntity(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.Entity));
        }

        public IODataRequestExecution ScheduleReadEntity(IODataEntity entity, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            // Reads prefer ResourcePath and fall back to EditResourcePath. Updates, patches and
            // deletes use the reverse order.
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(entity.ResourcePath ?? entity.EditResourcePath, RequestMode.Read, null, ODataType.Entity));
        }

        public IODataRequestExecution ScheduleCreateEntity(IODataEntity entity, string collectionPath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            // The entity is the payload and is posted to collectionPath, not to a path taken from
            // the entity.
            return this.ScheduleRequest(new ODataRequestParametersSingle(collectionPath, RequestMode.Create, entity));
        }

        public IODataRequestExecution ScheduleUpdateEntity(IODataEntity entity, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingle(entity.EditResourcePath ?? entity.ResourcePath, RequestMode.Update, entity));
        }

        public IODataRequestExecution SchedulePatchEntity(IODataEntity entity, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingle(entity.EditResourcePath ?? entity.ResourcePath, RequestMode.Patch, entity));
        }

        public IODataRequestExecution ScheduleDeleteEntity(IODataEntity entity, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingle(entity.EditResourcePath ?? entity.ResourcePath, RequestMode.Delete, entity));
        }

        public IODataRequestExecution ScheduleReadPropertyPrimitive(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.PrimitiveValue));
        }

        public IODataRequestExecution ScheduleReadPropertyComplex(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.ComplexValue));
        }

        public IODataRequestExecution ScheduleReadPropertyLinkSet(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.LinkCollection));
        }

        public IODataRequestExecution ScheduleReadPropertyLink(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.Link));
        }

        /// <summary>
        /// The url is used as given, not joined to baseUri. The request carries no cache handle,
        /// useCache option, entity format or delta setting.
        /// </summary>
        public IODataMediaRequestExecution ScheduleReadMediaResource(Uri url)
        {
            CheckIfDisposed();

            // subclass of IODataRequestExecution which returns special response for media resource
            return new ODataMediaRequestExecution(new ODataRequest(netClient, url, baseUri, (ODataMetadata)this.metadata, new ODataRequest.ODataRequestInfo() 
                                        { Mode = RequestMode.Read, MaxReceivedMessageSize = storeOptions.MaxReceivedMessageSize, ContentIdLocation = storeOptions.ContentIdLocation }));
        }

        public IODataRequestExecution ScheduleFunction(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            CheckStoreState();

            if (String.IsNullOrWhiteSpace(resourcePath))
            {
                throw new ArgumentException("resourcePath cannot be null or white space.");
            }

            // handle for query option
            var functionName = resourcePath.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];

            // if no function import found, exception will be thrown
            var functionImports = ((ODataMetadata)metadata).Metadata.EntityContainers()
                            .Select(ec => ec.FindFunctionImports(functionName).ToList())
                            .ToList();

            // The first entity container holding a function import of that name wins, and within
            // it the first import returned.
            IEdmFunctionImport functionImport = null;
            foreach (var fi in functionImports)
            {
                if (fi.Count > 0)
                {
                    functionImport = fi.First();
                    break;
                }
            }

            if (functionImport == null)
            {
                throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.FunctionImportNotFound, "Function import '" + functionName + "' does not exist in the schema.");
            }

            // get http method and map it to request mode
            var httpMethod = ODataUtils.GetHttpMethod(((ODataMetadata)metadata).Metadata, functionImport);
            // The function import's HTTP method decides the request mode. Any method other than
            // the five below throws NotSupportedException before options are stored.
            RequestMode mode;
            switch (httpMethod)
            {
                case "GET":
                    mode = RequestMode.Read;
                    break;
                case "POST":
                    mode = RequestMode.Create;
                    break;
                case "PUT":
                    mode = RequestMode.Update;
                    break;
                case "PATCH":
                    mode = RequestMode.Patch;
                    break;
                case "DELETE":
                    mode = RequestMode.Delete;
                    break;
                default:
                    throw new NotSupportedException("HttpMethod '" + httpMethod + "' is not supported");
            }

            // Options are stored only after the lookup has succeeded, so a failed call leaves the
            // previous options in place.
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, mode, null));
        }

        #region ODataPayloadPresenter

        /// <summary>
        /// Adds raw support to base store
        /// </summary>
        /// <param name="resourcePath">query url</param>
        /// <param name="options">request options</param>
        /// <returns></returns>
        public IODataRequestExecution ScheduleReadPropertyRaw(string resourcePath, Dictionary<string, string> options = null)
        {
            CheckIfDisposed();
            this.requestOptions = options;
            return this.ScheduleRequest(new ODataRequestParametersSingleInternal(resourcePath, RequestMode.Read, null, ODataType.RawValue));
        }

        #endregion

        #region POST INITIALIZATION CTOR PROPS

        public PasswordCredential Credentials { get; set; }

        public IODataMetadata Metadata
        {
            get
            {
                CheckIfDisposed();
                return metadata;
            }
            internal set
            {
                // An IODataMetadata that is not an ODataMetadata fails this cast with
                // InvalidCastException. The notification is raised under the name "MetaData".
                metadata = (ODataMetadata)value;
                this.NotifyPropertyChanged("MetaData");
            }
        }

        #endregion

        #region PAYLOAD SCAFFOLDING

        /// <summary>
        /// Scaffolds the entity's properties from its type in the metadata. Only DeclaredProperties
        /// are walked, so properties inherited from a base type are not added, and navigation
        /// properties are never added here.
        /// </summary>
        public IODataEntity AllocateProperties(IODataEntity entity, PropertyCreationMode mode)
        {
            CheckIfDisposed();
            CheckStoreState();

            IEdmModel metaModel = ((ODataMetadata)metadata).Metadata;
            // A TypeName naming a type that is not an entity type throws InvalidCastException on
            // this cast. An unknown name throws ODataContractViolationException below.
            IEdmEntityType entityType = (IEdmEntityType)metaModel.FindDeclaredType(entity.TypeName);

            if (entityType == null)
            {
                throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.EntityTypeNotFoundInMetadata, entity.TypeName + " entity type not found in metadata");
            }

            if (entity is ODataEntity)
            {
                // if typed entity is requested, provide it
                ((ODataEntity)entity).EntityType = entityType;
            }

            // Fills a library ODataComplexValue from the complex type's declared properties.
            // Nested complex values are built and filled even for properties the mode filter
            // leaves out of the list, and primitive values stay null.
            Action<ODataComplexValue, IEdmProperty> MSPropertyAllocator = null;
            MSPropertyAllocator = (target, source) =>
            {
                IEnumerable<IEdmProperty> sourceProperties = ((IEdmComplexType)source.Type.Definition).DeclaredProperties;
                List<Microsoft.Data.OData.ODataProperty> targetProperties = new List<Microsoft.Data.OData.ODataProperty>();
                target.Properties = targetProperties;

                foreach (IEdmProperty sourceProperty in sourceProperties)
                {
                    if (sourceProperty.PropertyKind != EdmPropertyKind.Navigation)
                    {
                        Microsoft.Data.OData.ODataProperty newProperty = new Microsoft.Data.OData.ODataProperty() { Name = sourceProperty.Name };

                        // A property is listed when its nullability matches a flag in mode:
                        // IncludeNullable for nullable, IncludeNonNullable for non-nullable.
                        // IncludeKey plays no part inside complex values.
                        if ((sourceProperty.Type.IsNullable && (mode & PropertyCreationMode.IncludeNullable) == PropertyCreationMode.IncludeNullable)
                            || (!sourceProperty.Type.IsNullable && (mode & PropertyCreationMode.IncludeNonNullable) == PropertyCreationMode.IncludeNonNullable))
                        {
                            targetProperties.Add(newProperty);
                        }
                        if (sourceProperty.Type.Definition.TypeKind == EdmTypeKind.Complex)
                        {
                            newProperty.Value = new ODataComplexValue();
                            MSPropertyAllocator((ODataComplexValue)newProperty.Value, sourceProperty);
                        }
                    }
                }
            };

            Action<IEnumerable<IEdmProperty>, IODataPropertyMap> PropertyAllocator = null;
            PropertyAllocator = (metaProperties, entityPropertyMap) =>
            {
                foreach (var property in metaProperties)
                {
                    // Properties whose names are already in the map are left untouched. Existing
                    // values are never overwritten, and repeated calls add only what is missing.
                    if ((property.PropertyKind != EdmPropertyKind.Navigation) && !entityPropertyMap.PropertyNames.Contains(property.Name))
                    {
                        bool isComplexProperty = false;
                        Microsoft.Data.OData.ODataProperty newOdataProperty = new Microsoft.Data.OData.ODataProperty { Name = property.Name };

                        // scaffold out value for complex type always
                        if (property.Type.Definition.TypeKind == EdmTypeKind.Complex)
                        {
                            newOdataProperty.Value = new ODataComplexValue();
                            MSPropertyAllocator((ODataComplexValue)newOdataProperty.Value, property);
                            isComplexProperty = true;
                        }

                        if ((property.Type.IsNullable && (mode & PropertyCreationMode.IncludeNullable) == PropertyCreationMode.IncludeNullable) ||
                             (!property.Type.IsNullable && (mode & PropertyCreationMode.IncludeNonNullable) == PropertyCreationMode.IncludeNonNullable))
                        {
                            // don't scaffold out value for primitive types, leave them as null
                            if (!isComplexProperty)
                            {
                                entityPropertyMap.Set(new ODataProperty(property, newOdataProperty));
                            }
                            else
                            {
                                ODataPropertyMap complexPropertyMap = new ODataPropertyMap();
                                // The complex type is looked up by full name so its nested map is
                                // built by the same rules, recursively.
                                IEdmComplexType complexType = (IEdmComplexType)((ODataMetadata)metadata).Metadata.FindDeclaredType(property.Type.FullName());
                                PropertyAllocator(complexType.DeclaredProperties, complexPropertyMap);
                                entityPropertyMap.Set(new ODataProperty(property, newOdataProperty, complexPropertyMap));
                            }
                        }
                        else if (entityType.DeclaredKey.SingleOrDefault(keyProperty => ((property.Name == keyProperty.Name) && ((mode & PropertyCreationMode.IncludeKey) == PropertyCreationMode.IncludeKey))) != null)
                        {
                            if (!isComplexProperty)
                            {
                                entityPropertyMap.Set(new ODataProperty(property, newOdataProperty));
                            }
                            else
                            {
                                ODataPropertyMap complexPropertyMap = new ODataPropertyMap();
                                IEdmComplexType complexType = (IEdmComplexType)((ODataMetadata)metadata).Metadata.FindDeclaredType(property.Type.FullName());
                                PropertyAllocator(complexType.DeclaredProperties, complexPropertyMap);
                                entityPropertyMap.Set(new ODataProperty(property, newOdataProperty, complexPropertyMap));
                            }
                        }
                    }
                }
            };

            PropertyAllocator(entityType.DeclaredProperties, entity.Properties);

            return entity;
        }

        /// <summary>
        /// Adds one navigation property for each declared navigation property of the entity's type.
        /// It is marked as a collection when the navigation type is a collection, and its link is
        /// based on baseUri.
        /// </summary>
        public IODataEntity AllocateNavigationProperties(IODataEntity entity)
        {
            CheckIfDisposed();
            CheckStoreState();

            // retrieve declared properties for the given type
            IEnumerable<IEdmProperty> metaProperties = ((IEdmEntityType)((ODataMetadata)metadata).Metadata.FindDeclaredType(entity.TypeName)).DeclaredProperties;

            foreach (var property in metaProperties)
            {
                if (property.PropertyKind == EdmPropertyKind.Navigation)
                {
                    // add navigation property to the ODataEntity
                    ODataNavigationProperty navigationProperty = new ODataNavigationProperty( 
                                new ODataNavigationLink() { IsCollection = property.Type.Definition.TypeKind == EdmTypeKind.Collection, Name = property.Name }, baseUri);
                    entity.SetNavigationProperty(property.Name, navigationProperty);
                }
            }

            return entity;
        }

        #endregion

        #region WITHOUT NETWORK CALL

        /// <summary>
        /// Parses locally against the loaded metadata, and no request is sent. The two methods
        /// below always parse in Read mode.
        /// </summary>
        public ODataType DetermineODataType(string resourcePath, RequestMode mode)
        {
            CheckIfDisposed();
            CheckStoreState();
            
            // let the parser take care of it
            UrlParser.UrlParserResult urlParser = UrlParser.ParseUrl((ODataMetadata)metadata, resourcePath, mode);
            return urlParser.Type;
        }

        public string DetermineEntityType(string resourcePath)
        {
            CheckIfDisposed();
            CheckStoreState();

            // let the parser take care of it
            UrlParser.UrlParserResult urlParser = UrlParser.ParseUrl((ODataMetadata)metadata, resourcePath, RequestMode.Read);
            return urlParser.EntityTypeName;
        }

        public string DetermineEntitySet(string resourcePath)
        {
            CheckIfDisposed();
            CheckStoreState();

            // let the parser take care of it
            UrlParser.UrlParserResult urlParser = UrlParser.ParseUrl((ODataMetadata)metadata, resourcePath, RequestMode.Read);
            return urlParser.EntitySetName;
        }

        #endregion

        #region QUERY OPTIONS HELPER

        private bool IsRequestUseCache()
        {
            // Caching is on unless the options hold a "useCache" key whose value is not "true" in
            // any letter case. "false", "0" and "yes" all turn it off. The key is matched with the
            // dictionary's own comparer.
            return requestOptions == null || !requestOptions.ContainsKey("useCache") || requestOptions["useCache"].ToLower() == "true";
        }

        #endregion

        #region OFFLINE

        /// <summary>
        /// Clear request cache
        /// </summary>
        /// <returns>An awaitable task.</returns>
        public async Task ResetCacheAsync()
        {
            CheckIfDisposed();

            if (Cache != null)
            {
                // Requests scheduled earlier keep the cache handle they were given when scheduled.
                // Only requests scheduled after this point get the new cache. Nothing happens when
                // no cache was created at open.
                await ODataPayloadCache.RemoveCacheAsync(Cache.Id);
                // Create new cache and recover IsCacheEnabled properties
                Cache = await ODataPayloadCache.CreateCacheAsync(baseUri.ToString(), storeOptions.EncryptionKey, storeOptions.CacheCleanupPercent, Metadata, storeOptions.CacheSize);
            }
        }

        /// <summary>
        /// Reset request cache for a store. This function will check if the store was deleted without running ODataStore.Close() but still reserved cache table.
        /// This may happen if an app crashed or was force to close unexpectedlly.
        /// </summary>
        /// <param name="baseUrl">Cache key, which indentify a store.</param>
        /// <returns>An awaitable task.</returns>
        public static async Task ResetCacheAsync(string baseUrl)
        {
            // Check if store is exist, only delete cached table
            if (!string.IsNullOrWhiteSpace(baseUrl))
            {
                // A null or blank baseUrl returns without doing anything.
                using (var persiter = new ODataStorePersister())
                {
                    // Removal is allowed only when no record for this URL is persisted. Such a
                    // record is written by a store opened with the cache enabled.
                    if (!persiter.IsStoreExist(baseUrl))
                    {
                        await ODataPayloadCache.RemoveCacheAsync(baseUrl);
                    }
                    else
                    {
                        throw new ODataStoreAlreadyOpenWithEnabledCacheException(ODataStoreAlreadyOpenWithEnabledCacheException.ExceptionErrorCode.ODataStorePersistLogicError);
                    }
                }
            }
        }

        /// <summary>
        /// Disable the cache when switch to online mode
        /// </summary>
        public void CloseCache()
        {
            CheckIfDisposed();

            if (Cache != null && Cache.vault != null)
            {
                // Setting this to false deletes the persisted store record and clears
                // storeOptions.UseCache before the vault is locked. Dispose then skips its own
                // record removal, because the cache counts as disabled.
                IsCacheEnabled = false;
                Cache.vault.Lock();
            }
        }

        /// <summary>
        /// Enable the cache when switch to passive mode
        /// </summary>
        /// <returns>An awaitable task.</returns>
        public async Task ReopenCache()
        {
            CheckIfDisposed();

            if (Cache != null && Cache.vault != null)
            {
                // The store record is persisted again before the vault is unlocked, so
                // ResetCacheAsync(string) refuses to remove this cache until it is closed again.
                IsCacheEnabled = true;
                await Cache.vault.UnlockAsync(null);
            }
        }

        /// <summary>
        /// Checks whether the object has already been disposed of.
        /// </summary>
        private void CheckIfDisposed()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException("ODataStore");
            }
        }

        /// <summary>
        /// The handle for the local cache
        /// </summary>
        private ODataPayloadCache Cache { get; set; }

        /// <summary>
        /// Enables the client to turn on/off the cache after Store is opened
        /// </summary>
        public bool IsCacheEnabled 
        {
            // Reads storeOptions.UseCache directly. It changes through CloseCache and ReopenCache,
            // and also when the caller edits its StoreOptions object.
            get { return storeOptions.UseCache; }
            private set 
            {
                storeOptions.UseCache = value;

                if (storePersister != null)
                {
                    if (value == true)
                    {
                        storePersister.PersistStore(baseUri.ToString(), storeId);
                    }
                    else
                    {
                        storePersister.DeleteStore(baseUri.ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// Set current store to passive mode. The passive mode is only valid with cache enabled.
        /// </summary>
        public bool IsPassive { 
            get { return isPassive; }
            set
            {
                // Any assignment, false included, throws while the cache is disabled. CloseCache
                // disables the cache but leaves an earlier true value in place.
                if (IsCacheEnabled)
                {
                    isPassive = value;
                }
                else
                {
                    isPassive = false;
                    throw new InvalidOperationException("OData store can't switch to passive mode because the cache is disabled.");
                }
            }
        }
        #endregion

        #region DISPOSE
        /// <summary>
        /// Releases all resources used by the ODataStore.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the ODataStore and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; otherwise, false.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // The client is disposed here even when the caller passed it to OpenAsync, so an
                // HttpClient shared with other code cannot be used after this store is disposed.
                if (netClient != null)
                {
                    netClient.Dispose();
                    netClient = null;
                }

                // Delete store from cache list
                if (this.IsCacheEnabled && storePersister != null && baseUri != null)
                {
                    storePersister.DeleteStore(baseUri.ToString());
                    storePersister.Dispose();
                    storePersister = null;
                }
            }

            // Set even when called with disposing false, so later calls return at the check above.
            this.disposed = true;
        }
        #endregion
    }
    #endregion
}
