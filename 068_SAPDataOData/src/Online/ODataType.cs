namespace SAP.Data.OData.Online
{
    /// <summary>
    /// Kind of an OData payload or of the payload a request expects. Several names of older callers stand for the
    /// same kind.
    /// </summary>
    public enum ODataType
    {
        Unknown = 0,
        Entity = 1,
        EntitySet = 2,
        Property = 3,
        PropertyMap = 4,
        PrimitiveProperty = 5,
        ComplexProperty = 6,
        Link = 7,
        LinkList = 8,
        RawValue = 9,
        ServiceMetadata = 10,
        ServiceDocument = 11,
        Error = 12,
        Void = 13,
        ODATA_UPLOADMEDIA = 14,

        Entry = Entity,
        EntryCollection = EntitySet,
        PrimitiveValue = PrimitiveProperty,
        ComplexValue = ComplexProperty,
        LinkCollection = LinkList,
        ErrorInformation = Error,
        metadata = ServiceMetadata,
        empty = Void
    }
}
