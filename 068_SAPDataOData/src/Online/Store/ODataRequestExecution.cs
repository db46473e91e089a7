using SAP.Data.OData.Extensions;
using SAP.Data.OData.Metadata;
using SAP.Data.OData.Store;
using System;
using System.Threading.Tasks;

namespace SAP.Data.OData.Online.Store
{
    /// <summary>
    /// Pairs a request with a task for its cached response and a task for its service response.
    /// Both tasks start in the constructor.
    /// </summary>
    public class ODataRequestExecution : IODataRequestExecution
    {
        /// <summary>
        /// Initializes the execution of a OData request.
        /// </summary>
        /// <param name="cache">The cache provider instance to work internally inside the request.</param>
        /// <param name="request">The request agent used to handle the service request.</param>
        /// <param name="isCacheEnabled">Use the cache only if is enabled and hit else request the service.</param>
        /// <param name="isPassive">When is enabled the request don't load the service response into response property until the payload is updated to the cache.</param>
        internal ODataRequestExecution(IODataMetadata metadata, ODataRequest odataRequest, bool isCacheEnabled, bool isPassive, ODataPayloadCache cache)
        {
            // Only the service-root metadata is wrapped as the response. No request is started,
            // and RequestParameters and CacheResponse stay unset.
            this.request = odataRequest;
            //// This is a dummy response for the response error when the service root response can not loaded.
            this.Response = Task.FromResult((IODataResponse)new ODataResponseSingle(metadata, ODataType.metadata));
            this.isCacheEnabled = isCacheEnabled;
            this.isPassive = isPassive;
            this.Cache = cache;
        }

        /// <summary>
        /// Initializes the execution of a OData request.
        /// </summary>
        /// <param name="cache">The cache provider instance to work internally inside the request.</param>
        /// <param name="request">The request agent used to handle the service request.</param>
        /// <param name="isCacheEnabled">Use the cache only if is enabled and hit else request the service.</param>
        /// <param name="isPassive">When is enabled the request don't load the service response into response property until the payload is updated to the cache.</param>
        internal ODataRequestExecution(IODataRequestParameters requestParameters, ODataRequest odataRequest, bool isCacheEnabled, bool isPassive, ODataPayloadCache cache)
        {
            // odataRequest is used right away to start the request, so it must not be null.
            if (odataRequest == null)
            {
                throw new ArgumentNullException("odataRequest");
            }

            ODataType? expectedType = (requestParameters as ODataRequestParametersSingleInternal)?.ExpectedType;
            this.request = odataRequest;
            this.isCacheEnabled = isCacheEnabled;
            this.isPassive = isPassive;
            this.Cache = cache;

            this.RequestParameters = requestParameters;

            IODataRequestParametersBatch batchParameters = requestParameters as IODataRequestParametersBatch;
            IODataRequestParametersSingle singleParameters = requestParameters as IODataRequestParametersSingle;

            // Delta requests skip the cache read. Their results are merged with the cache after
            // the reply comes back.
            if (this.request.UseCache == false || ODataRequest.IsDeltaRequest(singleParameters))
            {
                this.isCacheEnabled = false;
            }

            if (this.isCacheEnabled)
            {
                /* If the request is a single or a batch, read the cache only if all items are mode read. */
                if (batchParameters != null || (singleParameters != null && singleParameters.Mode == RequestMode.Require))
                {
                    if (batchParameters == null)
                    {
                        // A single request is read from the cache only in Require mode. A batch is
                        // always read item by item.
                        this.CacheResponse = this.ReadCacheAsync(singleParameters.ResourcePath);
                    }
                    else
                    {
                        this.CacheResponse = this.ReadBatchFromCacheAsync(requestParameters, batchParameters);
                    }

                    if (!this.IsPassive)
                    {
                        // This check is always true here because this branch is already inside
                        // isCacheEnabled. The request gets the cache so that SaveToCache can
                        // update it.
                        if (this.isCacheEnabled)
                        {
                            this.request.Cache = this.Cache;
                        }
                        this.Response = this.request.StartAsync(expectedType, this.CacheResponse);
                    }
                    else
                    {
                        this.IsPayloadUpdated = false;
                        // In passive mode, awaiting Response always throws, and the service
                        // request is never started.
                        this.Response = Task.Factory.StartNew<IODataResponse>(() => { throw new InvalidOperationException("When the store in passive mode, the response cannot awaitable."); });
                    }
                }
                else
                {
                    // Write requests neither read nor update the cache, so CacheResponse completes
                    // with null.
                    this.request.Cache = null;
                    this.CacheResponse = Task.FromResult<IODataResponse>(null);
                    this.Response = this.request.StartAsync(expectedType);
                }
            }
            else
            {
                this.request.Cache = null;
                this.CacheResponse = Task.FromResult<IODataResponse>(null);
                this.Response = this.request.StartAsync(expectedType);
            }
        }

        /// <summary>
        /// Builds one cache item for each single request, in the same order as the request
        /// parameters. Non-read items and cache misses become empty placeholders, so later items
        /// keep their index. Items that are not single requests are skipped.
        /// </summary>
        private async Task<IODataResponse> ReadBatchFromCacheAsync(IODataRequestParameters requestParameters, IODataRequestParametersBatch batchParameters)
        {
            var batchResponse = new ODataResponseBatch(null);
            foreach (var parameterItem in batchParameters)
            {
                var parameterSingle = parameterItem as IODataRequestParametersSingle;
                if (parameterSingle != null)
                {
                    switch (parameterSingle.Mode)
                    {
                        case RequestMode.Require:
                            var entity = await Cache.GetAsync(parameterSingle.ResourcePath);
                            if (entity != null)
                            {
                                ODataType payloadType = entity.DetectPayloadType();
                                batchResponse.Add(new ODataResponseSingle(entity, payloadType));
                            }
                            else
                            {
                                batchResponse.Add(new ODataResponseSingle(null, ODataType.empty));
                            }
                            break;
                        default:
                            batchResponse.Add(new ODataResponseSingle(null, ODataType.empty));
                            break;
                    }
                }
            }

            return batchResponse;
        }

        /// <summary>
        /// Read a payload from off line storage.
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        private async Task<IODataResponse> ReadCacheAsync(string resourcePath)
        {
            // Returns null on a cache miss, not an empty response.
            IODataPayload responsePayload = await Cache.GetAsync(resourcePath);
            IODataResponse Response = null;
            if (responsePayload != null)
            {
                ODataType payloadType = Extensions.DetectPayloadType(responsePayload);
                Response = new ODataResponseSingle(responsePayload, payloadType);
            }
            return Response;
        }

        /// <summary>
        /// Cancels the underlying request.
        /// </summary>
        public virtual void Cancel()
        {
            this.request.Cancel();
        }

        #region properties
        /// <summary>
        /// Provides some data information about the request.
        /// </summary>
        public IODataRequestParameters RequestParameters { get; private set; }

        /// <summary>
        /// Awaitable task for the OData response.
        /// </summary>
        public Task<IODataResponse> Response { get; private set; }


        /// <summary>
        /// Awaitable task for the local cache response.
        /// </summary>
        public Task<IODataResponse> CacheResponse { get; private set; }

        /// <summary>
        /// The unique id of this entry.
        /// </summary>
        public string UniqueId
        {
            get
            {
                return this.uniqueId;
            }
        }

        /// <summary>
        /// Indicates if the request is still working on.
        /// </summary>
        public TaskStatus Status
        {
            get
            {
                // Reads the status of the service task. In passive mode this task is the one that
                // always faults.
                return Response.Status;
            }
        }

        /// <summary>
        /// When is true the state of the cache changes but the response does not change.
        /// </summary>
        public bool IsPassive
        {
            get
            {
                return this.isPassive;
            }
        }

        /// <summary>
        /// When is true the cache is updated after this request, else is false and to update the cache all response events must be readed.
        /// </summary>
        public bool IsPayloadUpdated
        {
            get
            {
                return this.isPayloadUpdated;
            }

            private set
            {
                this.isPayloadUpdated = value;
            }
        }
        #endregion

        /// <summary>
        /// The unique id of this entry.
        /// </summary>
        protected string uniqueId;

        /// <summary>
        /// The base request.
        /// </summary>
        internal ODataRequest request;

        /// <summary>
        /// The flag that indicate if the payload must updated explicity when isPassive is true.
        /// </summary>
        private bool isPassive;
        private bool isPayloadUpdated;

        /// <summary>
        /// The flag that enable the using of cache.
        /// </summary>
        private bool isCacheEnabled;

        /// <summary>
        /// The cache instance.
        /// </summary>
        private ODataPayloadCache Cache { get; set; }
    }
}
