/*
 * Maps names from an OData request URL onto service metadata. Helpers strip key brackets from a
 * path token, find the entity set for an entity type, test whether a property is complex, and turn
 * a function import name into a UrlParserResult. The function import path casts the SAP metadata
 * to ODataMetadata to read its Edm model, so it needs that concrete type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Edm;

namespace SAP.Data.OData.Online
{
    public static partial class UrlParser
    {
        
        /// <summary>
        /// Read-only holder of a parse outcome. Its values are set once in the constructor and
        /// exposed through getters.
        /// </summary>
        public class UrlParserResult
        {
            string entitySetName;
            string entityTypeName;
            ODataType type;
            string propertyName;
            string functionImportName;

            public UrlParserResult(string entitySetName, string entityTypeName, ODataType type, string propertyName, string functionImportName)
            {
                this.entitySetName = entitySetName;
                this.entityTypeName = entityTypeName;
                this.type = type;
                this.propertyName = propertyName;
                this.functionImportName = functionImportName;
            }

            public string EntitySetName
            {
                get { return entitySetName; }
            }

            public string EntityTypeName
            {
                get { return entityTypeName; }
            }

            public ODataType Type
            {
                get { return type; }
            }

            public string PropertyName
            {
                get { return propertyName; }
            }

            public string FunctionImportName
            {
                get { return functionImportName; }
            }
        }


        /// <summary>
        /// Looks up the set's entity type in the SAP metadata and indexes it by the token. The
        /// result is true only when that property's type is ComplexType; the incoming flag does not
        /// affect it.
        /// </summary>
        private static bool CheckIfItIsComplexProperty(SAP.Data.OData.Metadata.IODataMetadata sapMetadata, bool isComplexProperty, Microsoft.Data.Edm.IEdmEntitySet entitySet, string tokenWOBrackets)
        {
            isComplexProperty = sapMetadata.GetMetaEntity(entitySet.ElementType.Name)
                [tokenWOBrackets].Type ==
                SAP.Data.OData.Metadata.EdmType.ComplexType;
            return isComplexProperty;    
        }

        /// <summary>
        /// Single throws InvalidOperationException unless exactly one set in the named container
        /// has that element type.
        /// </summary>
        private static Microsoft.Data.Edm.IEdmEntitySet EntitySetFromTypeName(Microsoft.Data.Edm.IEdmModel msMetadata, string currentContainerName, string metaEntityTypeName)
        {
            return msMetadata.FindDeclaredEntityContainer(currentContainerName).EntitySets().Where <Microsoft.Data.Edm.IEdmEntitySet >(
                        x => x.ElementType.Name == metaEntityTypeName).Single();
        }

        /// <summary>
        /// For "Products(1)", firstIdx is 8, so the result is "Products". Text without "(" comes
        /// back unchanged. Text with "(" but no ")" returns from the bracket on, so "A(1" gives
        /// "(1".
        /// </summary>
        private static String RemoveBracketToken(string text)
        {
            var firstIdx = text.IndexOf("(");
            if (firstIdx == -1)
            {
                return text;
            };
            if (text.IndexOf(")") == -1)
            {
                return text.Substring(firstIdx);
            };
            return text.Substring(0, firstIdx);;
        }

        private static UrlParserResult ParseFunctionImportUrl(SAP.Data.OData.Metadata.IODataMetadata sapMetadata, string functionImportName)
        {
            // ToDictionary throws ArgumentException if two containers share a name.
            Dictionary<string, Microsoft.Data.Edm.IEdmEntityContainer> containers = ((ODataMetadata)sapMetadata).Metadata.EntityContainers().Select(x => new KeyValuePair<string, Microsoft.Data.Edm.IEdmEntityContainer>(x.Name, x)).ToDictionary(y => y.Key, y => y.Value);

            Microsoft.Data.Edm.IEdmFunctionImport functionImport = null;
            // The first container that declares the import wins. SingleOrDefault throws if one
            // container holds two imports with that name.
            foreach (Microsoft.Data.Edm.IEdmEntityContainer container in containers.Values)
            {
                functionImport =
                    container.FunctionImports().Where(
                        x => x.Name == functionImportName).SingleOrDefault();
                if (functionImport != null)
                    break;
            };

            if (functionImport == null)
                return null;

            if (functionImport.ReturnType.Definition.TypeKind ==  Microsoft.Data.Edm.EdmTypeKind.Complex)
                return null;

            Microsoft.Data.Edm.IEdmComplexType returnedType = null;
            // When the declared type is not complex, the cast throws and the exception is
            // swallowed, so returnedType stays null and parsing continues. A complex match makes
            // the method return null.
            try
            {
                returnedType = (Microsoft.Data.Edm.IEdmComplexType)(((ODataMetadata)sapMetadata).Metadata.FindDeclaredType(functionImport.ReturnType.FullName()));
            }
            catch (Exception)
            {
            }
            if (returnedType != null)
                return null;

            // A non-collection return stays Entry with a null entity type name.
            SAP.Data.OData.Online.ODataType type = ODataType.Entry;

            string entityTypeName = null;
            if (functionImport.ReturnType.IsCollection())
            {
                entityTypeName = functionImport.ReturnType.AsCollection().ElementType().Definition.ToString();
                type = ODataType.EntryCollection;
            }

            string entitySetName = null;
            Microsoft.Data.Edm.IEdmEntitySet entitySet = null;
            // Without a static entity set, entitySet is null and reading Name throws. The catch
            // then leaves entitySetName null.
            try
            {
                functionImport.TryGetStaticEntitySet(out entitySet);
                entitySetName = entitySet.Name;
            }
            catch (Exception)
            {
            }

            // The property name is always null for function imports.
            return new UrlParserResult(entitySetName, entityTypeName, type, null, functionImportName);
        }

    }
}
