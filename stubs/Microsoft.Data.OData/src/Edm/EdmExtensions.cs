// Stand-in for the old OData library's Microsoft.Data.Edm (ODataLib 5.x): the extension methods the SAP OData
// store calls on the model, its types and type references.
namespace Microsoft.Data.Edm
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ExtensionMethods
    {
        public static IEnumerable<IEdmEntityContainer> EntityContainers(this IEdmModel model)
        {
            return model.SchemaElements.OfType<IEdmEntityContainer>();
        }

        public static IEdmEntityContainer FindEntityContainer(this IEdmModel model, string name)
        {
            return model.FindDeclaredEntityContainer(name);
        }

        public static IEnumerable<IEdmEntitySet> EntitySets(this IEdmEntityContainer container)
        {
            return container.Elements.OfType<IEdmEntitySet>();
        }

        public static IEnumerable<IEdmFunctionImport> FunctionImports(this IEdmEntityContainer container)
        {
            return container.Elements.OfType<IEdmFunctionImport>();
        }

        public static IEnumerable<IEdmNavigationProperty> DeclaredNavigationProperties(this IEdmStructuredType type)
        {
            return type.DeclaredProperties.OfType<IEdmNavigationProperty>();
        }

        public static string FullName(this IEdmSchemaElement element)
        {
            return element.Namespace + "." + element.Name;
        }

        /// <summary>
        /// Here any non-null EntitySet counts as static. In the library, EntitySet is an
        /// expression, and only an entity set reference expression gives true; a path expression
        /// does not.
        /// </summary>
        public static bool TryGetStaticEntitySet(this IEdmFunctionImport functionImport, out IEdmEntitySet entitySet)
        {
            entitySet = functionImport.EntitySet;
            return entitySet != null;
        }
    }

    public static class EdmTypeSemantics
    {
        public static string FullName(this IEdmTypeReference type)
        {
            return type == null || type.Definition == null ? null : type.Definition.ToString();
        }

        public static EdmTypeKind TypeKind(this IEdmTypeReference type)
        {
            return type == null || type.Definition == null ? EdmTypeKind.None : type.Definition.TypeKind;
        }

        public static EdmPrimitiveTypeKind PrimitiveKind(this IEdmTypeReference type)
        {
            var primitive = type == null ? null : type.Definition as IEdmPrimitiveType;
            return primitive == null ? EdmPrimitiveTypeKind.None : primitive.PrimitiveKind;
        }

        public static bool IsCollection(this IEdmTypeReference type)
        {
            return type.TypeKind() == EdmTypeKind.Collection;
        }

        public static IEdmCollectionTypeReference AsCollection(this IEdmTypeReference type)
        {
            // A reference whose Definition is a collection but which is not an
            // IEdmCollectionTypeReference gives null here. The library builds a collection
            // reference for it and does not return null.
            return type as IEdmCollectionTypeReference;
        }

        public static IEdmTypeReference ElementType(this IEdmCollectionTypeReference type)
        {
            return ((IEdmCollectionType)type.Definition).ElementType;
        }

        public static bool IsBinary(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Binary; }
        public static bool IsBoolean(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Boolean; }
        public static bool IsByte(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Byte; }
        public static bool IsDateTime(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.DateTime; }
        public static bool IsDateTimeOffset(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.DateTimeOffset; }
        public static bool IsDecimal(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Decimal; }
        public static bool IsDouble(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Double; }
        public static bool IsGuid(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Guid; }
        public static bool IsInt16(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Int16; }
        public static bool IsInt32(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Int32; }
        public static bool IsInt64(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Int64; }
        public static bool IsSByte(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.SByte; }
        public static bool IsSingle(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Single; }
        public static bool IsString(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.String; }
        public static bool IsTime(this IEdmTypeReference type) { return type.PrimitiveKind() == EdmPrimitiveTypeKind.Time; }
    }
}
