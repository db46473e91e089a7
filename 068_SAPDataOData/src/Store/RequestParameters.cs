/*
 * Describes the requests a store is asked to run. A single request has a path, a mode, an optional
 * payload, an ETag and a content ID; a change set groups single requests; a batch holds single
 * requests and change sets in the order added. Each kind has its own CustomHeaders dictionary,
 * created empty so callers can add headers right away. Two enums choose the operation and which
 * properties are created from a type definition.
 */
namespace SAP.Data.OData.Store
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// What a request does with its resource. <see cref="Require"/> is the read of older callers,
    /// <see cref="Patch"/> the merge (sent as PATCH), <see cref="WriteReplaceExistingOnly"/> the update.
    /// </summary>
    public enum RequestMode
    {
        Read = 0,
        Create = 1,
        Update = 2,
        Merge = 3,
        Delete = 4,
        Batch = 5,

        /// <summary>
        /// Aliases share the numbers of the members they name, e.g. Patch and Merge are both 3.
        /// Code therefore can't tell them apart at run time, and a switch may list only one of each
        /// pair.
        /// </summary>
        Require = Read,
        Patch = Merge,
        WriteReplaceExistingOnly = Update
    }

    /// <summary>
    /// Which properties AllocateProperties creates from the type definition.
    /// </summary>
    [System.Flags]
    public enum PropertyCreationMode
    {
        /// <summary>
        /// Flags combine by bitwise or, e.g. All is 1|2|4 = 7. TypeDefinition (8) is not part of
        /// All, so All | TypeDefinition is 15.
        /// </summary>
        None = 0,
        IncludeKey = 1,
        IncludeNullable = 2,
        IncludeNonNullable = 4,
        TypeDefinition = 8,

        KeyPredefined = IncludeKey,
        /// <summary>
        /// PropertyPredefined is 6: nullable and non-nullable properties without the key flag.
        /// </summary>
        PropertyPredefined = IncludeNullable | IncludeNonNullable,
        All = IncludeKey | IncludeNullable | IncludeNonNullable
    }

    public interface IODataRequestParameters
    {
        Dictionary<string, string> CustomHeaders { get; }
    }

    public interface IODataRequestParametersSingle : IODataRequestParameters
    {
        string ResourcePath { get; }
        RequestMode Mode { get; }
        IODataPayload Payload { get; }
        string Etag { get; set; }
        string ContentId { get; set; }
        Dictionary<string, object> AdditionalParameters { get; }
    }

    public interface IODataRequestChangeSet : IODataRequestParameters, IEnumerable<IODataRequestParametersSingle>
    {
        int Count { get; }
    }

    /// <summary>The items of a batch: single requests and change sets.</summary>
    public interface IODataRequestParametersBatch : IODataRequestParameters, IEnumerable<IODataRequestParameters>
    {
        int Count { get; }
    }

    public class ODataRequestParametersSingle : IODataRequestParametersSingle
    {
        /// <summary>
        /// The defaults make a plain read with no payload, and both dictionaries start empty, never
        /// null.
        /// </summary>
        public ODataRequestParametersSingle(string resourcePath, RequestMode mode = RequestMode.Read, IODataPayload payload = null)
        {
            this.ResourcePath = resourcePath;
            this.Mode = mode;
            this.Payload = payload;
            this.CustomHeaders = new Dictionary<string, string>();
            this.AdditionalParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Path, mode and payload are fixed at construction, while ETag and content ID can be set
        /// afterwards.
        /// </summary>
        public string ResourcePath { get; private set; }
        public RequestMode Mode { get; private set; }
        public IODataPayload Payload { get; private set; }
        public string Etag { get; set; }
        public string ContentId { get; set; }
        public Dictionary<string, string> CustomHeaders { get; private set; }
        public Dictionary<string, object> AdditionalParameters { get; private set; }
    }

    public class ODataRequestChangeSet : IODataRequestChangeSet
    {
        /// <summary>
        /// Holds single requests only, in the order Add was called; the same request can be added
        /// more than once.
        /// </summary>
        private readonly List<IODataRequestParametersSingle> items = new List<IODataRequestParametersSingle>();

        public ODataRequestChangeSet()
        {
            this.CustomHeaders = new Dictionary<string, string>();
        }

        public Dictionary<string, string> CustomHeaders { get; private set; }
        public int Count { get { return this.items.Count; } }

        public void Add(IODataRequestParametersSingle request)
        {
            this.items.Add(request);
        }

        public IEnumerator<IODataRequestParametersSingle> GetEnumerator() { return this.items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class ODataRequestParametersBatch : IODataRequestParametersBatch, IODataPayload
    {
        /// <summary>
        /// The two Add overloads allow only single requests and change sets as items, kept in the
        /// order added.
        /// </summary>
        private readonly List<IODataRequestParameters> items = new List<IODataRequestParameters>();

        public ODataRequestParametersBatch()
        {
            this.CustomHeaders = new Dictionary<string, string>();
        }

        public Dictionary<string, string> CustomHeaders { get; private set; }
        public int Count { get { return this.items.Count; } }
        /// <summary>
        /// Indexes into the order of Add, and an index outside 0..Count-1 throws from the list.
        /// </summary>
        public IODataRequestParameters this[int index] { get { return this.items[index]; } }
        /// <summary>
        /// Used as a payload, the batch reports the type Unknown.
        /// </summary>
        public Online.ODataType PayloadType { get { return Online.ODataType.Unknown; } }

        public void Add(IODataRequestParametersSingle request)
        {
            this.items.Add(request);
        }

        public void Add(IODataRequestChangeSet changeSet)
        {
            this.items.Add(changeSet);
        }

        public IEnumerator<IODataRequestParameters> GetEnumerator() { return this.items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }
}
