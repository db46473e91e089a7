// Stand-in for the old OData library's Microsoft.Data.Edm (ODataLib 5.x): the entity data model interfaces and
// enums the SAP OData store calls, written from those callers. The model itself is built by EdmxReader.
namespace Microsoft.Data.Edm
{
    using System.Collections.Generic;

    public enum EdmTypeKind { None, Primitive, Entity, Complex, Row, Collection, EntityReference, Enum }

    public enum EdmPropertyKind { None, Structural, Navigation }

    public enum EdmSchemaElementKind { None, TypeDefinition, Function, ValueTerm, EntityContainer }

    /// <summary>Primitive kinds, numbered as the old library numbered them (Binary = 1 ... Time = 16).</summary>
    public enum EdmPrimitiveTypeKind
    {
        /// <summary>
        /// The library's spatial kinds after Time (Geography, Geometry and their subkinds) are
        /// absent, so no value lies past Time.
        /// </summary>
        None = 0, Binary, Boolean, Byte, DateTime, DateTimeOffset, Decimal, Double, Guid, Int16, Int32, Int64, SByte,
        Single, String, Stream, Time
    }

    public interface IEdmElement { }

    public interface IEdmNamedElement : IEdmElement
    {
        string Name { get; }
    }

    public interface IEdmSchemaElement : IEdmNamedElement
    {
        EdmSchemaElementKind SchemaElementKind { get; }
        string Namespace { get; }
    }

    public interface IEdmType : IEdmElement
    {
        EdmTypeKind TypeKind { get; }
    }

    public interface IEdmSchemaType : IEdmSchemaElement, IEdmType { }

    public interface IEdmPrimitiveType : IEdmSchemaType
    {
        EdmPrimitiveTypeKind PrimitiveKind { get; }
    }

    public interface IEdmStructuredType : IEdmType
    {
        bool IsOpen { get; }
        IEdmStructuredType BaseType { get; }
        IEnumerable<IEdmProperty> DeclaredProperties { get; }
        IEdmProperty FindProperty(string name);
    }

    public interface IEdmEntityType : IEdmStructuredType, IEdmSchemaType
    {
        new IEdmEntityType BaseType { get; }
        IEnumerable<IEdmStructuralProperty> DeclaredKey { get; }
    }

    public interface IEdmComplexType : IEdmStructuredType, IEdmSchemaType { }

    public interface IEdmCollectionType : IEdmType
    {
        IEdmTypeReference ElementType { get; }
    }

    public interface IEdmTypeReference : IEdmElement
    {
        bool IsNullable { get; }
        IEdmType Definition { get; }
    }

    public interface IEdmCollectionTypeReference : IEdmTypeReference { }

    public interface IEdmProperty : IEdmNamedElement
    {
        EdmPropertyKind PropertyKind { get; }
        IEdmTypeReference Type { get; }
        IEdmStructuredType DeclaringType { get; }
    }

    public interface IEdmStructuralProperty : IEdmProperty { }

    public interface IEdmNavigationProperty : IEdmProperty
    {
        IEdmNavigationProperty Partner { get; }
    }

    public interface IEdmEntityContainerElement : IEdmNamedElement
    {
        IEdmEntityContainer Container { get; }
    }

    public interface IEdmEntitySet : IEdmEntityContainerElement
    {
        IEdmEntityType ElementType { get; }
    }

    public interface IEdmFunctionImport : IEdmEntityContainerElement
    {
        IEdmTypeReference ReturnType { get; }
        /// <summary>
        /// Typed here as the entity set itself; the library types it as an expression.
        /// </summary>
        IEdmEntitySet EntitySet { get; }
    }

    public interface IEdmEntityContainer : IEdmSchemaElement
    {
        IEnumerable<IEdmEntityContainerElement> Elements { get; }
        IEdmEntitySet FindEntitySet(string setName);
        IEnumerable<IEdmFunctionImport> FindFunctionImports(string functionName);
    }

    /// <summary>
    /// The library reads annotations through an extension that takes a namespace and a local name
    /// and gives an object; here one name gives a string.
    /// </summary>
    public interface IEdmModel : IEdmElement
    {
        IEnumerable<IEdmSchemaElement> SchemaElements { get; }
        IEdmSchemaType FindDeclaredType(string qualifiedName);
        IEdmEntityContainer FindDeclaredEntityContainer(string name);
        /// <summary>Annotation values by name on an element (the HTTP method of a function import).</summary>
        string GetAnnotationValue(IEdmElement element, string name);
    }
}
