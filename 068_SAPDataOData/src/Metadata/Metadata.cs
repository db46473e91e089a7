/*
 * Models OData service metadata as read-only lookups. An entity or complex type lists its property
 * names and returns properties by name, an entity container maps set names to entity sets, and
 * ODataMetadata holds namespaces, entity types, complex types and containers in dictionaries keyed
 * by name. The classes keep the collections they are given, replacing a null with an empty one.
 * Name lookups return null for a name that is not present instead of throwing. Subclasses of
 * ODataMetadata supply ToXml.
 */
namespace SAP.Data.OData.Metadata
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using SAP.Data.OData.Online;

    /// <summary>
    /// Primitive type of a metadata property, numbered as the EDM primitive kinds (Binary = 1 ... Time = 16).
    /// </summary>
    public enum EdmType
    {
        /// <summary>
        /// Values below 1 lie outside the numbered EDM primitive kinds.
        /// </summary>
        Unknown = -1,
        None = 0,
        Binary = 1,
        Boolean = 2,
        Byte = 3,
        DateTime = 4,
        DateTimeOffset = 5,
        Decimal = 6,
        Double = 7,
        Guid = 8,
        Int16 = 9,
        Int32 = 10,
        Int64 = 11,
        SByte = 12,
        Single = 13,
        String = 14,
        Stream = 15,
        Time = 16,
        /// <summary>
        /// ComplexType is 100, well clear of the primitive range 1 to 16.
        /// </summary>
        ComplexType = 100
    }

    public interface IODataAnnotationName
    {
        string Name { get; }
    }

    public interface IODataMetaProperty
    {
        string Name { get; }
        EdmType Type { get; }
        string TypeName { get; }
        bool IsKey { get; }
    }

    public interface IODataMetaNavigationProperty
    {
        string Name { get; }
        string TypeName { get; }
    }

    public interface IODataMetaComplexType
    {
        string Name { get; }
        IODataMetaProperty this[string propertyName] { get; }
        IReadOnlyCollection<string> PropertyNames { get; }
    }

    public interface IODataMetaEntityType : IODataMetaComplexType
    {
        IReadOnlyCollection<string> KeyPropertyNames { get; }
        IReadOnlyCollection<string> NavigationPropertyNames { get; }
    }

    public interface IODataMetaEntitySet
    {
        string Name { get; }
        string EntityTypeName { get; }
    }

    public interface IODataMetaEntityContainer
    {
        string Name { get; }
        IReadOnlyCollection<string> EntitySetNames { get; }
        IODataMetaEntitySet GetEntitySet(string name);
    }

    public interface IODataMetadata : IODataPayload, IODataSerializable
    {
        IReadOnlyCollection<string> MetaNamespaces { get; }
        IReadOnlyCollection<string> MetaEntityNames { get; }
        IODataMetaEntityType GetMetaEntity(string name);
        IODataMetaComplexType GetMetaComplexType(string name);
        IODataMetaEntityContainer GetMetaEntityContainer(string name);
    }

    public class ODataMetaProperty : IODataMetaProperty
    {
        public ODataMetaProperty(string name, EdmType type, string typeName, bool isKey, object maxLength, object annotations)
        {
            this.Name = name;
            this.Type = type;
            this.TypeName = typeName;
            this.IsKey = isKey;
        }

        public string Name { get; private set; }
        public EdmType Type { get; private set; }
        public string TypeName { get; private set; }
        public bool IsKey { get; private set; }
    }

    public class ODataMetaNavigationProperty : IODataMetaNavigationProperty
    {
        public ODataMetaNavigationProperty(string name, string typeName, bool isCollection)
        {
            this.Name = name;
            this.TypeName = typeName;
        }

        public string Name { get; private set; }
        public string TypeName { get; private set; }
    }

    public class ODataMetaComplexType : IODataMetaComplexType
    {
        /// <summary>
        /// Protected, so subclasses such as ODataMetaEntityType can reach the property table
        /// directly. It holds the caller's dictionary itself, so later changes the caller makes to
        /// that dictionary show through here.
        /// </summary>
        protected readonly Dictionary<string, IODataMetaProperty> properties;

        public ODataMetaComplexType(string name, Dictionary<string, IODataMetaProperty> properties)
        {
            this.Name = name;
            // A null table becomes an empty one, so the indexer and PropertyNames also work for a
            // type without properties.
            this.properties = properties ?? new Dictionary<string, IODataMetaProperty>();
        }

        public string Name { get; private set; }

        public IODataMetaProperty this[string propertyName]
        {
            get
            {
                IODataMetaProperty property;
                // A missing name yields null. A null propertyName makes Dictionary.TryGetValue
                // throw ArgumentNullException.
                return this.properties.TryGetValue(propertyName, out property) ? property : null;
            }
        }

        /// <summary>
        /// Each read builds a new List from the keys, so changes to the returned list do not reach
        /// the table. The order is the dictionary's enumeration order.
        /// </summary>
        public IReadOnlyCollection<string> PropertyNames { get { return this.properties.Keys.ToList(); } }
    }

    public class ODataMetaEntityType : ODataMetaComplexType, IODataMetaEntityType
    {
        private readonly Dictionary<string, IODataMetaNavigationProperty> navigationProperties;
        private readonly List<string> keys;

        /// <summary>
        /// Key names are stored as given and are not checked against the properties, so keeping
        /// them consistent is up to the caller.
        /// </summary>
        public ODataMetaEntityType(string name, Dictionary<string, IODataMetaProperty> properties, Dictionary<string, IODataMetaNavigationProperty> navigationProperties, Dictionary<IODataAnnotationName, string> annotations, List<string> keyPropertyNames)
            : base(name, properties)
        {
            this.navigationProperties = navigationProperties ?? new Dictionary<string, IODataMetaNavigationProperty>();
            this.keys = keyPropertyNames ?? new List<string>();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so it reflects any later change to the list
        /// passed to the constructor.
        /// </summary>
        public IReadOnlyCollection<string> KeyPropertyNames { get { return this.keys; } }
        public IReadOnlyCollection<string> NavigationPropertyNames { get { return this.navigationProperties.Keys.ToList(); } }
    }

    public class ODataMetaEntitySet : IODataMetaEntitySet
    {
        public ODataMetaEntitySet(string name, string entityTypeName, object annotations)
        {
            this.Name = name;
            this.EntityTypeName = entityTypeName;
        }

        public string Name { get; private set; }
        public string EntityTypeName { get; private set; }
    }

    public class ODataMetaEntityContainer : IODataMetaEntityContainer
    {
        private readonly Dictionary<string, IODataMetaEntitySet> entitySets;

        public ODataMetaEntityContainer(string name, Dictionary<string, IODataMetaEntitySet> entitySets, object functionImports, object annotations)
        {
            this.Name = name;
            // A null map becomes an empty one; EntitySetNames then gives an empty list and
            // GetEntitySet gives null.
            this.entitySets = entitySets ?? new Dictionary<string, IODataMetaEntitySet>();
        }

        public string Name { get; private set; }
        public IReadOnlyCollection<string> EntitySetNames { get { return this.entitySets.Keys.ToList(); } }

        public IODataMetaEntitySet GetEntitySet(string name)
        {
            IODataMetaEntitySet set;
            // Null for an unknown set name; a null name makes TryGetValue throw
            // ArgumentNullException.
            return this.entitySets.TryGetValue(name, out set) ? set : null;
        }
    }

    /// <summary>
    /// The service metadata as catalogues of entity types, complex types and containers, by name.
    /// </summary>
    public abstract class ODataMetadata : IODataMetadata
    {
        /// <summary>
        /// MetaNamespaces returns this collection as given, whereas MetaEntityNames copies the
        /// dictionary keys on each read.
        /// </summary>
        private readonly IReadOnlyCollection<string> namespaces;
        private readonly Dictionary<string, IODataMetaEntityType> entityTypes;
        private readonly Dictionary<string, IODataMetaComplexType> complexTypes;
        private readonly Dictionary<string, IODataMetaEntityContainer> containers;

        /// <summary>
        /// Only subclasses, which supply ToXml, can build metadata. Each null catalogue becomes an
        /// empty one, so lookups on empty metadata return null rather than throwing.
        /// </summary>
        protected ODataMetadata(IReadOnlyCollection<string> namespaces, Dictionary<string, IODataMetaEntityType> entityTypes, Dictionary<string, IODataMetaComplexType> complexTypes, Dictionary<string, IODataMetaEntityContainer> containers)
        {
            this.namespaces = namespaces ?? new List<string>();
            this.entityTypes = entityTypes ?? new Dictionary<string, IODataMetaEntityType>();
            this.complexTypes = complexTypes ?? new Dictionary<string, IODataMetaComplexType>();
            this.containers = containers ?? new Dictionary<string, IODataMetaEntityContainer>();
        }

        public IReadOnlyCollection<string> MetaNamespaces { get { return this.namespaces; } }
        public IReadOnlyCollection<string> MetaEntityNames { get { return this.entityTypes.Keys.ToList(); } }
        /// <summary>
        /// Always ServiceMetadata, so code that handles payloads can tell this kind apart.
        /// </summary>
        public ODataType PayloadType { get { return ODataType.ServiceMetadata; } }

        /// <summary>
        /// Searches entity types only. A complex type's name returns null here, because complex
        /// types live in a separate dictionary that GetMetaComplexType searches.
        /// </summary>
        public IODataMetaEntityType GetMetaEntity(string name)
        {
            IODataMetaEntityType type;
            return this.entityTypes.TryGetValue(name, out type) ? type : null;
        }

        public IODataMetaComplexType GetMetaComplexType(string name)
        {
            IODataMetaComplexType type;
            return this.complexTypes.TryGetValue(name, out type) ? type : null;
        }

        public IODataMetaEntityContainer GetMetaEntityContainer(string name)
        {
            IODataMetaEntityContainer container;
            return this.containers.TryGetValue(name, out container) ? container : null;
        }

        public abstract XElement ToXml();
    }
}
