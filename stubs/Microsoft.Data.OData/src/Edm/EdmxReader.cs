// Stand-in for the old OData library's Microsoft.Data.Edm (ODataLib 5.x): reads a $metadata document (EDMX with
// CSDL schemas of OData V1-V3, as SAP gateways serve them) into the model classes.
namespace Microsoft.Data.Edm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    internal static class EdmxReader
    {
        private const string MetadataNamespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";

        public static IEdmModel Read(XDocument document)
        {
            var model = new EdmModel();
            // Schemas are matched by local name alone, in any XML namespace and at any depth, and
            // the CSDL is not validated as the library's reader does.
            var schemas = document.Descendants().Where(e => e.Name.LocalName == "Schema").ToList();
            if (schemas.Count == 0)
            {
                throw new Microsoft.Data.OData.ODataException("The metadata document holds no schema.");
            }

            var types = new Dictionary<string, EdmStructuredType>();
            var typeElements = new List<KeyValuePair<EdmStructuredType, XElement>>();
            var associations = new Dictionary<string, XElement>();

            // First pass: the types, so properties can refer to any of them.
            foreach (var schema in schemas)
            {
                string ns = (string)schema.Attribute("Namespace");
                foreach (var element in schema.Elements())
                {
                    EdmStructuredType type = null;
                    if (element.Name.LocalName == "EntityType")
                    {
                        type = new EdmEntityType(ns, (string)element.Attribute("Name"), (string)element.Attribute("OpenType") == "true");
                    }
                    else if (element.Name.LocalName == "ComplexType")
                    {
                        type = new EdmComplexType(ns, (string)element.Attribute("Name"));
                    }
                    else if (element.Name.LocalName == "Association")
                    {
                        associations[ns + "." + (string)element.Attribute("Name")] = element;
                    }

                    if (type != null)
                    {
                        // Types are keyed only as Namespace.Name, so a BaseType, property type or
                        // EntitySet type written with the schema's Alias is not found here,
                        // whereas the library's CSDL reader resolves aliases; for BaseType and
                        // EntitySet the dictionary lookup then throws KeyNotFoundException.
                        types[type.ToString()] = type;
                        typeElements.Add(new KeyValuePair<EdmStructuredType, XElement>(type, element));
                        model.Add(type);
                    }
                }
            }

            Func<string, bool, IEdmTypeReference> resolve = null;
            resolve = (name, nullable) =>
            {
                if (name.StartsWith("Collection(", StringComparison.Ordinal) && name.EndsWith(")", StringComparison.Ordinal))
                {
                    var element = resolve(name.Substring(11, name.Length - 12), true);
                    return new EdmCollectionTypeReference(new EdmCollectionType(element), nullable);
                }

                EdmStructuredType structured;
                if (types.TryGetValue(name, out structured))
                {
                    return new EdmTypeReference(structured, nullable);
                }

                IEdmType primitive = EdmPrimitiveType.Find(name);
                if (primitive == null)
                {
                    throw new Microsoft.Data.OData.ODataException("Unknown type '" + name + "' in the metadata document.");
                }

                return new EdmTypeReference(primitive, nullable);
            };

            // Second pass: base types, properties, keys and navigation properties.
            foreach (var pair in typeElements)
            {
                var type = pair.Key;
                var element = pair.Value;
                string baseTypeName = (string)element.Attribute("BaseType");
                if (baseTypeName != null)
                {
                    type.StructuredBaseType = types[baseTypeName];
                }

                foreach (var property in element.Elements().Where(e => e.Name.LocalName == "Property"))
                {
                    // Only Name, Type and Nullable are read; facets such as MaxLength, Precision,
                    // Scale and DefaultValue, which the library keeps on the type reference, are
                    // dropped here.
                    type.properties.Add(new EdmStructuralProperty(
                        type,
                        (string)property.Attribute("Name"),
                        resolve((string)property.Attribute("Type"), (string)property.Attribute("Nullable") != "false")));
                }

                var entityType = type as EdmEntityType;
                if (entityType == null)
                {
                    continue;
                }

                var key = element.Elements().FirstOrDefault(e => e.Name.LocalName == "Key");
                if (key != null)
                {
                    foreach (var propertyRef in key.Elements())
                    {
                        entityType.key.Add((IEdmStructuralProperty)type.properties.First(p => p.Name == (string)propertyRef.Attribute("Name")));
                    }
                }

                foreach (var navigation in element.Elements().Where(e => e.Name.LocalName == "NavigationProperty"))
                {
                    var navigationProperty = new EdmNavigationProperty(type, (string)navigation.Attribute("Name"));
                    string relationship = (string)navigation.Attribute("Relationship");
                    string typeName = (string)navigation.Attribute("Type");
                    XElement association;
                    if (relationship != null && associations.TryGetValue(relationship, out association))
                    {
                        // V1-V3: the target type and multiplicity stand on the association end of the ToRole.
                        var end = association.Elements().First(e => e.Name.LocalName == "End" && (string)e.Attribute("Role") == (string)navigation.Attribute("ToRole"));
                        var target = new EdmTypeReference(types[(string)end.Attribute("Type")], (string)end.Attribute("Multiplicity") != "1");
                        navigationProperty.Type = (string)end.Attribute("Multiplicity") == "*"
                            ? new EdmCollectionTypeReference(new EdmCollectionType(target), false)
                            : (IEdmTypeReference)target;
                    }
                    else if (typeName != null)
                    {
                        navigationProperty.Type = resolve(typeName, (string)navigation.Attribute("Nullable") != "false");
                    }

                    type.properties.Add(navigationProperty);
                }
            }

            // Containers, their entity sets and function imports.
            foreach (var schema in schemas)
            {
                string ns = (string)schema.Attribute("Namespace");
                foreach (var containerElement in schema.Elements().Where(e => e.Name.LocalName == "EntityContainer"))
                {
                    var container = new EdmEntityContainer(ns, (string)containerElement.Attribute("Name"));
                    foreach (var setElement in containerElement.Elements().Where(e => e.Name.LocalName == "EntitySet"))
                    {
                        container.elements.Add(new EdmEntitySet(container, (string)setElement.Attribute("Name"), (EdmEntityType)types[(string)setElement.Attribute("EntityType")]));
                    }

                    foreach (var functionElement in containerElement.Elements().Where(e => e.Name.LocalName == "FunctionImport"))
                    {
                        var function = new EdmFunctionImport(container, (string)functionElement.Attribute("Name"));
                        string returnType = (string)functionElement.Attribute("ReturnType");
                        if (returnType != null)
                        {
                            function.ReturnType = resolve(returnType, true);
                        }

                        string setName = (string)functionElement.Attribute("EntitySet");
                        if (setName != null)
                        {
                            function.EntitySet = container.FindEntitySet(setName);
                        }

                        var method = functionElement.Attribute(XName.Get("HttpMethod", MetadataNamespace));
                        model.SetAnnotationValue(function, "HttpMethod", method != null ? method.Value : null);
                        container.elements.Add(function);
                    }

                    model.Add(container);
                }
            }

            return model;
        }
    }
}
