/*
 * Works out what an OData resource path addresses by walking its segments against the service's
 * entity data model. The first segment must name an entity set; otherwise it is handed to
 * ParseFunctionImportUrl. Each later segment switches to a navigation target, selects a property,
 * or marks a raw value or a link, and the last such segment decides the payload kind. HasKey
 * decides whether a segment's parentheses hold a key, which separates a single entity from a set.
 */
using System;
using System.Linq;
using Microsoft.Data.Edm;
using SAP.Data.OData.Store;

namespace SAP.Data.OData.Online
{
    public static partial class UrlParser
    {
        /// <summary>
        /// Parses a resource path against the metadata: the entity set and the qualified entity type it addresses,
        /// and the kind of payload it names (a set, an entity, a property, a link, a raw value), walking navigation
        /// properties. A path that starts with a function import is parsed by its return type.
        /// </summary>
        internal static UrlParserResult ParseUrl(ODataMetadata metadata, string resourcePath, RequestMode mode)
        {
            if (string.IsNullOrWhiteSpace(resourcePath))
            {
                throw new ArgumentException("resourcePath cannot be null or white space.", "resourcePath");
            }

            var model = metadata.Metadata;
            // Query options and leading or trailing slashes are removed first, so
            // /Products(1)/Supplier?$format=json becomes the segments Products(1) and Supplier.
            string path = resourcePath.Split('?')[0].Trim('/');
            var segments = path.Split('/');

            string firstName = RemoveBracketToken(segments[0]);
            IEdmEntitySet entitySet = model.EntityContainers().SelectMany(c => c.EntitySets()).FirstOrDefault(s => s.Name == firstName);
            if (entitySet == null)
            {
                var functionResult = ParseFunctionImportUrl(metadata, firstName);
                if (functionResult != null)
                {
                    return functionResult;
                }

                throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.EntityTypeNotFoundInMetadata, "'" + firstName + "' is neither an entity set nor a function import of the service.");
            }

            IEdmEntityType entityType = entitySet.ElementType;
            // A key on the set segment, as in Products(1), means one entity; Products or
            // Products() means the whole set.
            ODataType type = HasKey(segments[0]) ? ODataType.Entity : ODataType.EntitySet;
            string propertyName = null;

            for (int i = 1; i < segments.Length; i++)
            {
                string segment = segments[i];
                string name = RemoveBracketToken(segment);
                // $value and $count turn the result into a raw value but leave the set, type and
                // property name as they were, so Products(1)/Name/$value gives RawValue with
                // property name Name.
                if (name == "$value" || name == "$count")
                {
                    type = ODataType.RawValue;
                    continue;
                }

                if (name == "$links")
                {
                    var link = i + 1 < segments.Length ? entityType.FindProperty(RemoveBracketToken(segments[i + 1])) : null;
                    // The segment after $links decides the kind: a collection navigation property
                    // without a key is a link list, and anything else, including a missing
                    // segment, is a single link. The loop then stops, so the set and type stay
                    // those of the link's source.
                    type = link != null && link.Type.IsCollection() && !HasKey(segments[i + 1]) ? ODataType.LinkList : ODataType.Link;
                    break;
                }

                var property = entityType.FindProperty(name);
                if (property == null)
                {
                    throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.EntityTypeNotFoundInMetadata, "'" + name + "' is no property of " + entityType.FullName() + ".");
                }

                if (property.PropertyKind == EdmPropertyKind.Navigation)
                {
                    bool isCollection = property.Type.IsCollection();
                    var target = (IEdmEntityType)(isCollection ? property.Type.AsCollection().ElementType().Definition : property.Type.Definition);
                    entityType = target;
                    // The new entity set is the first one whose element type is the navigation
                    // target; when none matches, the previous set is kept.
                    entitySet = model.EntityContainers().SelectMany(c => c.EntitySets()).FirstOrDefault(s => s.ElementType == target) ?? entitySet;
                    // For example, Customers(1)/Orders is a set of orders while
                    // Customers(1)/Orders(5) is one order; propertyName is cleared because the
                    // path addresses an entity again.
                    type = isCollection && !HasKey(segment) ? ODataType.EntitySet : ODataType.Entity;
                    propertyName = null;
                }
                else
                {
                    propertyName = name;
                    // Later segments are still resolved against the same entity type, since only
                    // navigation changes it.
                    type = property.Type.TypeKind() == EdmTypeKind.Complex ? ODataType.ComplexProperty : ODataType.PrimitiveProperty;
                }
            }

            return new UrlParserResult(entitySet.Name, entityType.FullName(), type, propertyName, null);
        }

        private static bool HasKey(string segment)
        {
            int open = segment.IndexOf('(');
            int close = segment.LastIndexOf(')');
            // The closing parenthesis must come at least two characters after the opening one. In
            // Products(5), open is 8 and close is 10, so there is a key; in Products(), close is 9
            // and there is none.
            return open >= 0 && close > open + 1;
        }
    }
}
