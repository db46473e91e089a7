namespace SAP.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using SAP.Data.OData.Online;

    /// <summary>
    /// A payload the store sends or receives: an entity, a set, a property, a link, a raw value, metadata or an error.
    /// </summary>
    public interface IODataPayload
    {
        ODataType PayloadType { get; }
    }

    /// <summary>
    /// A payload that can be written to XML for the payload cache (and read back through a constructor taking the
    /// element and the metadata).
    /// </summary>
    public interface IODataSerializable
    {
        XElement ToXml();
    }

    public interface IODataEntity : IODataPayload
    {
        string TypeName { get; }
        string ResourcePath { get; set; }
        string EditResourcePath { get; set; }
        string Etag { get; set; }
        DateTimeOffset? LastModified { get; set; }
        bool IsMediaEntry { get; }
        string MediaContentType { get; }
        Uri MediaLink { get; }
        Uri EditMediaLink { get; }
        string MediaEtag { get; }
        IODataPropertyMap Properties { get; }
        IReadOnlyCollection<string> NavigationPropertyNames { get; }
        IODataNavigationProperty GetNavigationProperty(string name);
        void SetNavigationProperty(string name, IODataNavigationProperty navigationProperty);
        IODataEntity DeepCopy();
    }

    public interface IODataEntitySet : IODataPayload, IEnumerable<IODataEntity>
    {
        int Count { get; }
        IODataEntity this[int index] { get; }
        IODataEntity this[string resourcePath] { get; set; }
        string ResourcePath { get; set; }
        string NextResourcePath { get; set; }
        string DeltaPath { get; set; }
        IReadOnlyList<string> DeletedEntities { get; set; }
        long? InlineCount { get; }
        DateTimeOffset? LastModified { get; set; }
        void Add(IODataEntity entity);
        bool Remove(IODataEntity entity);
        IODataEntitySet DeepCopy();
    }

    public interface IODataProperty : IODataPayload
    {
        string Name { get; }
        object Value { get; set; }
        bool IsComplex { get; }
    }

    public interface IODataPropertyMap : IODataPayload, IEnumerable<IODataProperty>
    {
        int Count { get; }
        IReadOnlyCollection<string> PropertyNames { get; }
        IODataProperty this[string name] { get; }
        void Set(IODataProperty property);
    }

    public enum NavigationPropertyType
    {
        /// <summary>Only a link (a resource path) to the related data.</summary>
        None = 0,

        /// <summary>An inline related entity.</summary>
        Entity = 1,

        /// <summary>An inline set of related entities.</summary>
        EntitySet = 2,

        /// <summary>Inline child entities to be created together with their parent.</summary>
        Child = 3
    }

    public interface IODataNavigationProperty
    {
        NavigationPropertyType NavigationType { get; set; }
        object NavigationContent { get; set; }
        bool HasNavigationInline { get; }
        string AssociationResourcePath { get; }
    }

    /// <summary>Media content to upload: its stream, type and length.</summary>
    public interface IODataUploadMediaResource
    {
        System.IO.Stream InputStream { get; }
        string ContentType { get; }
        long ContentLength { get; }
        void ReleaseResource();
    }

    public interface IODataLink : IODataPayload
    {
        string ResourcePath { get; set; }
    }

    public interface IODataLinkList : IODataPayload, IEnumerable<IODataLink>
    {
        int Count { get; }
    }

    public interface IODataRawValue : IODataPayload
    {
        string Value { get; }
    }

    public interface IODataError : IODataPayload
    {
        string Code { get; }
        string Message { get; }
    }

    public class ODataLink : IODataLink
    {
        public string ResourcePath { get; set; }
        public ODataType PayloadType { get { return ODataType.Link; } }
    }

    public class ODataLinkList : List<IODataLink>, IODataLinkList
    {
        public ODataLinkList(IEnumerable<IODataLink> links) : base(links ?? new List<IODataLink>()) { }
        public ODataType PayloadType { get { return ODataType.LinkList; } }
    }

    public class ODataRawValue : IODataRawValue
    {
        public ODataRawValue(string value) { this.Value = value; }
        public string Value { get; private set; }
        public ODataType PayloadType { get { return ODataType.RawValue; } }
    }

    public class ODataError : IODataError
    {
        public ODataError(string code, string message)
        {
            this.Code = code;
            this.Message = message;
        }

        public string Code { get; private set; }
        public string Message { get; private set; }
        public ODataType PayloadType { get { return ODataType.Error; } }
    }

    /// <summary>
    /// Base of the errors of the SAP OData store; <see cref="ErrorCode"/> is the code of the derived exception's
    /// ExceptionErrorCode.
    /// </summary>
    [Serializable]
    public class ODataException : Exception
    {
        public ODataException(int errorCode) : this(errorCode, null, null) { }

        public ODataException(int errorCode, string message) : this(errorCode, message, null) { }

        public ODataException(int errorCode, string message, Exception innerException) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
