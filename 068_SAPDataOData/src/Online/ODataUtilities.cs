/*
 * Turns SAP-side OData entities, entity sets and properties into Atom or verbose JSON text through
 * the Microsoft OData library, and wraps that library's properties as dictionaries of
 * IODataProperty. Serialization converts an SAP entity into an ODataEntry with ComplexConverter
 * and writes it with an ODataMessageWriter over an in-memory RequestMessageForWriting.
 * SerializeInlineContent and SerializeODataFeed call each other to walk inline navigation content,
 * and the stream is then rewound and read back as a UTF-8 string. Metadata supplies the entity set
 * lookup and the key property types, and GenerateKeyString uses them to build URI key predicates
 * with ValueToODataValue and the prefix and postfix helpers.
 */
using Microsoft.Data.Edm;
using Microsoft.Data.OData;
using SAP.Data.OData.Online.Store;
using SAP.Data.OData.Store;
using SAP.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SAP.Data.OData.Online
{
    internal class ODataUtilities
    {
        /// <summary>
        /// Exposes the single logger that the static constructor creates for this class.
        /// </summary>
        public static CommonLogger Logger
        {
            get { return ODataUtilities.logger; }
        }

        static ODataUtilities()
        {
            logger = CommonLogger.CreateLogger("com.sap.smp.odataonline");
        }

        /// <summary>
        /// Wraps each library property with its Edm definition, looked up by name among the entity
        /// type's declared properties and then among its base type's declared properties. If a name
        /// is found in neither, Single throws. ToDictionary throws if two properties share a name.
        /// </summary>
        internal static Dictionary<string, IODataProperty> ConvertEntryProperties(IEnumerable<Microsoft.Data.OData.ODataProperty> properties, IEdmEntityType entityType)
        {

            IEdmProperty propInfo = null;
            return properties.ToDictionary(p => p.Name,
                p => (IODataProperty)new ODataProperty(propInfo = entityType.DeclaredProperties.SingleOrDefault(t => t.Name == p.Name) ??
                     entityType.BaseType.DeclaredProperties.Single(t => t.Name == p.Name), p));
        }

        /// <summary>
        /// Pairs each property of the complex value with the declared property of the same name.
        /// Single throws if that name is not declared. The resulting dictionary is keyed by each
        /// wrapper's Name.
        /// </summary>
        internal static Dictionary<string, IODataProperty> ConvertComplexProperties(ODataComplexValue complexValue, IEdmComplexType propertyMetadata)
        {
            IEnumerable<IODataProperty> properties = complexValue.Properties.Select(prop => (IODataProperty)new ODataProperty(propertyMetadata.DeclaredProperties.Single(t => t.Name == prop.Name), prop));
            if (properties == null)
            {
                return new Dictionary<string,IODataProperty>();
            }
            else
            {
                return properties.ToDictionary(p => p.Name);
            }
        }

        /// <summary>
        /// Writes one entry, with all inline navigation content nested inside it, and returns the
        /// text. The entry is opened before SerializeInlineContent so that the navigation links end
        /// up inside it, and WriteEnd closes it afterwards. The metadata model is handed to the
        /// message writer. The format is verbose JSON when asked for, and otherwise the writer's
        /// default.
        /// </summary>
        internal static string SerializeEntity(IODataEntity entity, Uri baseUri, ODataMetadata metadata, ODataStore.EntityFormat desiredFormat = ODataStore.EntityFormat.Xml)
        {
            ODataEntry asEntry = ConvertSAPEntityToMSEntry(entity);
            string payload = null;
            ODataMessageWriterSettings wrSettings = new ODataMessageWriterSettings();
            if (desiredFormat == ODataStore.EntityFormat.Json)
            {
                wrSettings.SetContentType(ODataFormat.VerboseJson);
            }
            using (var ms = new MemoryStream())
            {
                using (var messageWriter = new ODataMessageWriter(new RequestMessageForWriting(ms), wrSettings, metadata.Metadata))
                {
                    
                    var writer = messageWriter.CreateODataEntryWriter();
                    writer.WriteStart(asEntry);
                    SerializeInlineContent(entity, baseUri, metadata, writer);
                    writer.WriteEnd();
                    // Rewinds the stream so the reader starts at the first byte written. The
                    // reader is created with leaveOpen true, so the memory stream is disposed only
                    // by its own using block.
                    ms.Seek(0, SeekOrigin.Begin);
                    using (var sr = new StreamReader(ms, Encoding.UTF8, false, 16384, true))//using our own stream reader
                    {
                        payload = sr.ReadToEnd();
                    }
                }
            }
            return payload;
        }

        internal static string SerializeProperty(IODataProperty property, ODataMetadata metadata, ODataStore.EntityFormat desiredFormat = ODataStore.EntityFormat.Xml)
        {
            // Only the name and the value are copied. Complex values are converted into nested
            // ODataComplexValue objects.
            var prop = new Microsoft.Data.OData.ODataProperty();
            // Scalar values are passed through unchanged. A complex value is expected to be an
            // IODataPropertyMap and is converted recursively.
            prop.Value = !property.IsComplex ? property.Value : new ODataComplexValue() { Properties = ComplexConverter((IODataPropertyMap)property.Value) };
            prop.Name = property.Name;
            string payload = null;
            ODataMessageWriterSettings wrSettings = new ODataMessageWriterSettings();
            if (desiredFormat == ODataStore.EntityFormat.Json)
            {
                wrSettings.SetContentType(ODataFormat.VerboseJson);
            }
            using (var ms = new MemoryStream())
            {
                using (var messageWriter = new ODataMessageWriter(new RequestMessageForWriting(ms),wrSettings, metadata.Metadata))
                {

                    messageWriter.WriteProperty(prop);
                    ms.Seek(0, SeekOrigin.Begin);
                    using (var sr = new StreamReader(ms, Encoding.UTF8, false, 16384, true))
                    {
                        payload = sr.ReadToEnd();
                    }
                }      
            }
            return payload;
        }

        /// <summary>
        /// For each navigation property that carries inline content, writes a navigation link whose
        /// content is a nested entry or a feed. It calls itself for nested entries and reaches
        /// SerializeODataFeed for sets, so every depth of the inline graph is written. Content that
        /// is neither an entity nor a set produces an empty link.
        /// </summary>
        private static void SerializeInlineContent(IODataEntity entity, Uri baseUri, ODataMetadata metadata, ODataWriter writer)
        {
            if (entity.NavigationPropertyNames.Count > 0)
            {
                foreach (var prop in entity.NavigationPropertyNames)
                {
                    var navigationProperty = entity.GetNavigationProperty(prop);
                    // An inline set with no members is not written at all, not even an empty link.
                    if (navigationProperty.HasNavigationInline && !(navigationProperty.NavigationContent is IODataEntitySet && ((IODataEntitySet)navigationProperty.NavigationContent).Count == 0))//only then try to inline else it doesn't make sense.
                    {
                        // IsCollection marks set content, so for the link Orders with a
                        // three-entity set it is true and the feed follows. Every link gets
                        // baseUri as its Url.
                        writer.WriteStart(new ODataNavigationLink() { Name = prop, IsCollection = (navigationProperty.NavigationContent is IODataEntitySet), Url = baseUri });
                        if (navigationProperty.NavigationContent is IODataEntity)
                        {
                            var nestedEntity = (IODataEntity)navigationProperty.NavigationContent;
                            writer.WriteStart(ConvertSAPEntityToMSEntry(nestedEntity));
                            SerializeInlineContent(nestedEntity, baseUri, metadata, writer);
                            writer.WriteEnd();
                        }
                        else if (navigationProperty.NavigationContent is IODataEntitySet)
                        {
                            var entitySet = (IODataEntitySet)navigationProperty.NavigationContent;
                            // An empty set never reaches here, as its link is skipped above, and no
                            // metadata lookup is attempted for it, which matters because
                            // MsEntitySetTypeInfoFromSAPEntitySet reads element 0.
                            if (entitySet.Count > 0)//no point in wasting time if it is an empty set
                            {
                                var metaSet = MsEntitySetTypeInfoFromSAPEntitySet(entitySet, metadata);
                                SerializeODataFeed(entitySet, baseUri, metadata, metaSet, writer);
                            }
                        }
                        writer.WriteEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Only the type name and the properties are carried over into the library entry.
        /// </summary>
        internal static ODataEntry ConvertSAPEntityToMSEntry(IODataEntity entity)
        {
            return new ODataEntry() { TypeName = entity.TypeName, Properties = ComplexConverter(entity.Properties) };
        }

        /// <summary>
        /// Select is lazy, so property values are read only when the writer enumerates the
        /// sequence. A property flagged IsComplex must hold an IODataPropertyMap, which becomes a
        /// nested ODataComplexValue built by the same method, to any depth.
        /// </summary>
        private static IEnumerable<Microsoft.Data.OData.ODataProperty> ComplexConverter(IODataPropertyMap parent)
        {
            return parent.PropertyNames.Select(propertyName =>
                                                {
                                                    var msProp = new Microsoft.Data.OData.ODataProperty() { Name = propertyName };//might be a complex type so need a new object every time
                                                    msProp.Value = !parent[propertyName].IsComplex ? parent[propertyName].Value : new ODataComplexValue() { Properties = ComplexConverter((IODataPropertyMap)parent[propertyName].Value) };
                                                    return msProp;
                                                });
        }

        /// <summary>
        /// Writes a whole entity set as a top-level feed and returns the text. XML selects Atom,
        /// and any other format selects verbose JSON. BaseUri is set on the writer settings, and
        /// unlike the other serializers no metadata model is handed to the message writer.
        /// </summary>
        internal static string SerializeEntitySet(IODataEntitySet entitySet, Uri baseUri, ODataMetadata metadata, ODataStore.EntityFormat desiredFormat = ODataStore.EntityFormat.Xml)
        {
            if (entitySet == null)
            {
                throw new ArgumentNullException("entitySet");
            }
            // An empty set is rejected with the same exception type, since
            // MsEntitySetTypeInfoFromSAPEntitySet reads element 0 to find the Edm entity set.
            if (entitySet.Count == 0)
            {
                throw new ArgumentNullException("entitySet");
            }

            string payload = null;
            var metaSet = MsEntitySetTypeInfoFromSAPEntitySet(entitySet, metadata);
            var ms = new MemoryStream();
            var wrSettings = new ODataMessageWriterSettings() { BaseUri = baseUri };
            wrSettings.SetContentType(desiredFormat == ODataStore.EntityFormat.Xml?ODataFormat.Atom:ODataFormat.VerboseJson);
            using (var messageWriter = new ODataMessageWriter(new RequestMessageForWriting(ms), wrSettings))
            {             
                var feedWriter = messageWriter.CreateODataFeedWriter(metaSet);
                SerializeODataFeed(entitySet, baseUri, metadata, metaSet, feedWriter);
                ms.Seek(0, SeekOrigin.Begin);
                using (var sr = new StreamReader(ms, Encoding.UTF8, false, 16384, true))//using our own stream reader
                {
                    payload = sr.ReadToEnd();
                }
            }
            return payload;
        }

        /// <summary>
        /// Opens a feed, writes each entity as an entry followed by its inline content, and closes
        /// the feed. It serves both the top-level feed writer and nested inline sets.
        /// </summary>
        private static void SerializeODataFeed(IODataEntitySet entitySet, Uri baseUri, ODataMetadata metadata, IEdmEntitySet metaSet, ODataWriter feedWriter)
        {
            // The feed id joins the base URI's original text and the Edm set name with
            // Path.Combine.
            var id = Path.Combine(baseUri.OriginalString, metaSet.Name);
            feedWriter.WriteStart(new ODataFeed() { Id = id });
            foreach (var entity in entitySet)
            {
                var asEntry = ConvertSAPEntityToMSEntry(entity);
                feedWriter.WriteStart(asEntry);
                SerializeInlineContent(entity, baseUri, metadata, feedWriter);
                feedWriter.WriteEnd();
            }
            feedWriter.WriteEnd();
        }

        /// <summary>
        /// Only the first entity's type name is used, and it is matched against element types in
        /// the first entity container. Single throws when no entity set, or more than one, has that
        /// element type. The set must not be empty.
        /// </summary>
        private static IEdmEntitySet MsEntitySetTypeInfoFromSAPEntitySet(IODataEntitySet entitySet, ODataMetadata metadata)
        {
            var TypeName = entitySet[0].TypeName;
            return metadata.Metadata.EntityContainers().First().EntitySets().Single(set => set.ElementType.FullName() == TypeName);
        }

        /// <summary>
        /// Supplies the literal prefix placed before a key value. For example, a binary key is
        /// written as X'0AFF'. Other types get an empty prefix.
        /// </summary>
        private static string GetPrefix(IEdmTypeReference type)
        {
            if (type.IsBinary()) return "X";
            if (type.IsDateTime()) return "datetime";
            if (type.IsGuid()) return "guid";
            if (type.IsTime()) return "time";
            if (type.IsDateTimeOffset()) return "datetimeoffset";
            return "";
        }
        /// <summary>
        /// Supplies the literal suffix placed after a key value. For example, an Int64 key of 42
        /// becomes 42L and a decimal key of 1.5 becomes 1.5M. Other types get an empty suffix.
        /// </summary>
        private static string GetPostfix(IEdmTypeReference type)
        {
            if (type.IsDecimal()) return "M";
            if (type.IsSingle()) return "f";
            if (type.IsInt64()) return "L";
            return "";
        }

        /// <summary>
        /// Builds a key predicate from the entity type's declared key properties, in declared
        /// order. A single key yields just the value, and several keys yield Name=value pairs. For
        /// example, an Int32 key OrderID of 5 and a String key Item of A'B give
        /// OrderID=5,Item='A''B'. With no declared keys the loop never runs and null is returned.
        /// </summary>
        internal static string GenerateKeyString(ODataMetadata metadata, IODataEntity entity)
        {
            var keys = ((IEdmEntityType)metadata.Metadata.FindDeclaredType(entity.TypeName)).DeclaredKey;
            string val = null;
            if (keys.Count() == 1)
            {
                var prop = keys.First();
                // Guid, String, Binary and DateTime values are wrapped in single quotes. The
                // suffix is placed before the closing quote.
                bool mustQuote = prop.Type.IsGuid() || prop.Type.IsString() || prop.Type.IsBinary() || prop.Type.IsDateTime();
                val = GetPrefix(prop.Type) + (mustQuote ? "'" : "") + ValueToODataValue(prop.Type, entity.Properties[prop.Name].Value) + GetPostfix(prop.Type) + (mustQuote ? "'" : "");
                
            }
            else
            {
                // Despite its name, first becomes true after the first pair is written, so a comma
                // goes before every later pair.
                var first = false;
                foreach (var prop in keys)
                {
                    if (first)
                    {
                        val += ",";
                    }
                    bool mustQuote = prop.Type.IsGuid() || prop.Type.IsString() || prop.Type.IsBinary() || prop.Type.IsDateTime();
                    val += prop.Name + "=" + GetPrefix(prop.Type) + (mustQuote ? "'" : "") + ValueToODataValue(prop.Type, entity.Properties[prop.Name].Value) + GetPostfix(prop.Type) + (mustQuote ? "'" : "");
                    first = true;
                }
            }
            return val;
        }

        /// <summary>
        /// Each branch needs both the Edm type and the runtime type of the value to match. For
        /// example, an Int32 key holding a long falls through every branch and throws
        /// ODataParserException.
        /// </summary>
        private static string ValueToODataValue(IEdmTypeReference type, object propertyValue)
        {
            if (type.IsBinary() && propertyValue is byte[]) { return ByteArrayToHex((byte[])propertyValue); }
            // Uses a fixed pattern with seven fractional digits and the invariant culture, so the
            // output does not depend on the machine's culture.
            if (type.IsDateTime() && propertyValue is DateTime) { return ((DateTime)propertyValue).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture); }
            // bool.ToString yields True or False, capitalised.
            if (type.IsBoolean() && propertyValue is bool) { return ((bool)propertyValue).ToString(); }
            if (type.IsByte() && propertyValue is byte) { return ((byte)propertyValue).ToString(); }
            if (type.IsSByte() && propertyValue is sbyte) { return ((sbyte)propertyValue).ToString(); }
            if (type.IsDouble() && propertyValue is double) { return ((double)propertyValue).ToString(CultureInfo.InvariantCulture); }
            if (type.IsSingle() && propertyValue is float) { return ((float)propertyValue).ToString(CultureInfo.InvariantCulture); }
            if (type.IsDecimal() && propertyValue is decimal) { return ((decimal)propertyValue).ToString(CultureInfo.InvariantCulture); }
            if (type.IsGuid() && propertyValue is Guid){ return ((Guid)propertyValue).ToString(); }
            if (type.IsDateTimeOffset() && propertyValue is DateTimeOffset) { return ((DateTimeOffset)propertyValue).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture); }
            if (type.IsTime() && propertyValue is TimeSpan) { return ((TimeSpan)propertyValue).ToString(); }
            // Single quotes are doubled so the value can sit inside a quoted literal, so O'Neil
            // becomes O''Neil.
            if (type.IsString() && propertyValue is string) { return ((string)propertyValue).Replace("'", "''"); }
            if (type.IsInt16() && propertyValue is short) { return ((short)propertyValue).ToString(); }
            if (type.IsInt32() && propertyValue is int) { return ((int)propertyValue).ToString(); }
            if (type.IsInt64() && propertyValue is long) { return ((long)propertyValue).ToString(); }

            throw new ODataParserException(ODataParserException.ExceptionErrorCode.GenericArgumentError);
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits, high nibble first. For example, bytes 0x0A
        /// and 0xFF give 0AFF, and an empty array gives an empty string.
        /// </summary>
        private static string ByteArrayToHex(byte[] array)
        {
            var val = new char[array.Length * 2];
            int j = 0;
            char[] hexArray = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            foreach (var value in array)
            {
                val[j++] = hexArray[value >> 4];
                val[j++] = hexArray[value & 0x0F];
            }
            return new String(val);
        }

        /// <summary>
        /// An in-memory request message that lets ODataMessageWriter write into a caller-supplied
        /// stream. It keeps the headers the writer sets, and it also resolves relative URLs in the
        /// payload.
        /// </summary>
        internal class RequestMessageForWriting : IODataRequestMessage, IODataUrlResolver
        {
            public RequestMessageForWriting(Stream stream)
            {
                this.stream = stream;
            }

            public string GetHeader(string headerName)
            {
                string val = null;
                if (!headers.TryGetValue(headerName, out val)) return null;
                return val;
            }

            /// <summary>
            /// Dictionary.Add throws ArgumentException if the same header name is set twice on one
            /// message.
            /// </summary>
            public void SetHeader(string headerName, string headerValue)
            {
                headers.Add(headerName, headerValue);
            }

            public System.IO.Stream GetStream()
            {
                return this.stream;
            }

            public IEnumerable<KeyValuePair<string, string>> Headers
            {
                get
                {
                    return this.headers;
                }
            }
            public int StatusCode { get; set; }
            public string Method { get; set; }
            public Uri Url { get; set; }

            private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
            private readonly Stream stream;

            /// <summary>
            /// A null or absolute payload URI returns null, which leaves resolution to the library.
            /// A relative URI is combined with baseUri when there is one; otherwise it is returned
            /// as a new relative Uri with the same text.
            /// </summary>
            public System.Uri ResolveUrl(System.Uri baseUri, System.Uri payloadUri)
            {
                if (payloadUri == null)
                {
                    return null;
                }
                if (payloadUri.IsAbsoluteUri)
                {
                    return null;
                }
                else
                {
                    if (baseUri == null)
                    {
                        return new System.Uri(payloadUri.ToString(),UriKind.Relative);
                    }
                    return new System.Uri(baseUri, payloadUri);
                }
            }
        }
        private static CommonLogger logger;
    }
}
