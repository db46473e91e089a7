/*
 * Holds the store's result types and the contracts of the store itself. A single response has a
 * payload, its type and headers, and can stand alone or sit in a batch. A change set response is a
 * list of singles, and a batch response lists singles and change sets plus the batch headers.
 * Scheduling on IODataStore gives an execution whose Response task yields an IODataResponse, while
 * media downloads have their own execution and resource types. Constructors turn null collections
 * into empty ones, so readers never meet null there.
 */
namespace SAP.Data.OData.Store
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using SAP.Data.OData.Online;

    /// <summary>
    /// These are marker interfaces with no members: IODataResponse for what a request returns,
    /// IODataResponseBatchItem for what a batch can hold.
    /// </summary>
    public interface IODataResponse { }

    public interface IODataResponseBatchItem { }

    /// <summary>
    /// A single response is both, so it can be returned alone or placed directly in a batch.
    /// </summary>
    public interface IODataResponseSingle : IODataResponse, IODataResponseBatchItem
    {
        IODataPayload Payload { get; }
        ODataType PayloadType { get; }
        IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
        IReadOnlyDictionary<string, IEnumerable<string>> AllHeaders { get; }
    }

    /// <summary>
    /// A change set response is only a batch item, never a response on its own.
    /// </summary>
    public interface IODataResponseChangeSet : IODataResponseBatchItem, IEnumerable<IODataResponseSingle>
    {
        int Count { get; }
    }

    public interface IODataResponseBatch : IODataResponse
    {
        IReadOnlyList<IODataResponseBatchItem> Responses { get; }
        IODataResponseBatchItem this[int index] { get; }
        IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
    }

    public class ODataResponseSingle : IODataResponseSingle
    {
        /// <summary>
        /// Null header dictionaries become empty ones, and given dictionaries are stored by
        /// reference.
        /// </summary>
        public ODataResponseSingle(IODataPayload payload, ODataType payloadType, Dictionary<string, IEnumerable<string>> headers = null, Dictionary<string, IEnumerable<string>> allHeaders = null)
        {
            this.Payload = payload;
            this.PayloadType = payloadType;
            this.Headers = headers ?? new Dictionary<string, IEnumerable<string>>();
            this.AllHeaders = allHeaders ?? new Dictionary<string, IEnumerable<string>>();
        }

        public IODataPayload Payload { get; private set; }
        public ODataType PayloadType { get; private set; }
        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }
        public IReadOnlyDictionary<string, IEnumerable<string>> AllHeaders { get; private set; }
    }

    public class ODataResponseChangeSet : IODataResponseChangeSet
    {
        private readonly List<IODataResponseSingle> responses;

        public ODataResponseChangeSet(List<IODataResponseSingle> responses)
        {
            // The given list is kept as is, so later changes the caller makes to it show in Count
            // and in enumeration.
            this.responses = responses ?? new List<IODataResponseSingle>();
        }

        public int Count { get { return this.responses.Count; } }
        public IEnumerator<IODataResponseSingle> GetEnumerator() { return this.responses.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class ODataResponseBatch : IODataResponseBatch
    {
        private readonly List<IODataResponseBatchItem> responses;

        /// <summary>
        /// Besides the same null handling, a batch stores an opaque CustomTag unchanged, plus
        /// AllHeaders, which only the class exposes.
        /// </summary>
        public ODataResponseBatch(List<IODataResponseBatchItem> responses, IReadOnlyDictionary<string, IEnumerable<string>> headers = null, object customTag = null, IReadOnlyDictionary<string, IEnumerable<string>> allHeaders = null)
        {
            this.responses = responses ?? new List<IODataResponseBatchItem>();
            this.Headers = headers ?? new Dictionary<string, IEnumerable<string>>();
            this.CustomTag = customTag;
            this.AllHeaders = allHeaders ?? new Dictionary<string, IEnumerable<string>>();
        }

        /// <summary>
        /// Responses returns the list itself, typed read-only, so items appended with Add appear
        /// there and through the indexer.
        /// </summary>
        public IReadOnlyList<IODataResponseBatchItem> Responses { get { return this.responses; } }
        public IODataResponseBatchItem this[int index] { get { return this.responses[index]; } }
        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }
        public IReadOnlyDictionary<string, IEnumerable<string>> AllHeaders { get; private set; }
        public object CustomTag { get; private set; }

        public void Add(IODataResponseBatchItem item)
        {
            this.responses.Add(item);
        }
    }

    public interface IODataRequestExecution
    {
        IODataRequestParameters RequestParameters { get; }
        Task<IODataResponse> Response { get; }
        string UniqueId { get; }
        TaskStatus Status { get; }
        void Cancel();
    }

    public interface IODataDownloadMediaResource
    {
        Stream Content { get; }
        string ContentType { get; }
        long ContentLength { get; }
        string ETag { get; }
        IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
    }

    public interface IODataMediaRequestExecution
    {
        Task<IODataDownloadMediaResource> Response { get; }
        string UniqueId { get; }
        TaskStatus Status { get; }
        Uri Url { get; }
    }

    public class ODataDownloadMediaResource : IODataDownloadMediaResource
    {
        /// <summary>
        /// ETag is not a constructor argument and stays null until set; ContentLength is whatever
        /// the creator passes.
        /// </summary>
        public ODataDownloadMediaResource(Stream content, string contentType, long contentLength, Dictionary<string, IEnumerable<string>> headers)
        {
            this.Content = content;
            this.ContentType = contentType;
            this.ContentLength = contentLength;
            this.Headers = headers ?? new Dictionary<string, IEnumerable<string>>();
        }

        public Stream Content { get; private set; }
        public string ContentType { get; private set; }
        public long ContentLength { get; private set; }
        public string ETag { get; set; }
        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }
    }

    /// <summary>
    /// The store: open against a service, schedule requests and read their responses.
    /// </summary>
    public interface IODataStore
    {
        Metadata.IODataMetadata Metadata { get; }
        /// <summary>
        /// ScheduleRequest takes any parameters object: a single request, a change set or a batch.
        /// </summary>
        IODataRequestExecution ScheduleRequest(IODataRequestParameters requestParameters);
        IODataRequestExecution ScheduleReadEntitySet(string resourcePath, Dictionary<string, string> options = null);
        IODataRequestExecution ScheduleReadEntity(string resourcePath, Dictionary<string, string> options = null);
        IODataRequestExecution ScheduleCreateEntity(IODataEntity entity, string collectionPath, Dictionary<string, string> options = null);
        IODataRequestExecution ScheduleUpdateEntity(IODataEntity entity, Dictionary<string, string> options = null);
        IODataRequestExecution SchedulePatchEntity(IODataEntity entity, Dictionary<string, string> options = null);
        IODataRequestExecution ScheduleDeleteEntity(IODataEntity entity, Dictionary<string, string> options = null);
    }
}
