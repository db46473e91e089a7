/*
 * Builds this library's metadata description from a Microsoft EDM model by converting the model's
 * schema elements into namespace, entity-type, complex-type and entity-container collections. The
 * static Obtain helpers run before the base constructor and feed it those collections, and the
 * model is kept afterwards in Metadata. Entity and complex types go through convertProperty, which
 * in turn uses convertEdmType to map primitive kinds.
 */
using System.Collections.Generic;
using System.Linq;
using SAP.Data.OData.Metadata;
using Microsoft.Data.Edm;
using System.Xml.Linq;

namespace SAP.Data.OData.Online {
	internal class ODataMetadata : Metadata.ODataMetadata {
		internal XElement root;

		/// <summary>
		/// Runs each Obtain helper over the same model to fill the base class, then keeps the model
		/// itself.
		/// </summary>
		internal ODataMetadata( IEdmModel metadata ): base(
			ObtainMetaNamespaces( metadata ),
			ObtainEntityTypes( metadata ),
			ObtainComplexTypes( metadata ),
			ObtainMetaEntityContainers( metadata )
		) {
			this.Metadata = metadata;
		}

		/// <summary>
		/// Only entity-container elements contribute namespaces, and Distinct collapses containers
		/// that share one.
		/// </summary>
		private static IReadOnlyCollection<string> ObtainMetaNamespaces( IEdmModel metadata ) {
			return metadata.SchemaElements
				.Where( schemaElement => schemaElement.SchemaElementKind == EdmSchemaElementKind.EntityContainer )
				.Select( schemaElement => schemaElement.Namespace ).Distinct().ToList();
		}

		/// <summary>
		/// Keyed by short name, so two entity types with the same name in different namespaces make
		/// ToDictionary throw.
		/// </summary>
		private static Dictionary<string, IODataMetaEntityType> ObtainEntityTypes( IEdmModel metadata ) {
			return metadata.SchemaElements
				.Where( schemaElement => schemaElement.SchemaElementKind == EdmSchemaElementKind.TypeDefinition
					&& ((IEdmType)schemaElement).TypeKind == EdmTypeKind.Entity )
				.Select( schemaElement => new KeyValuePair<string, IODataMetaEntityType>(
					schemaElement.Name, convertEntityType( (IEdmEntityType)schemaElement ) ) )
				.ToDictionary( x => x.Key, x => x.Value );
		}

		/// <summary>
		/// Same filter and keying as ObtainEntityTypes, so duplicate short names across namespaces
		/// also throw here.
		/// </summary>
		private static Dictionary<string, IODataMetaComplexType> ObtainComplexTypes( IEdmModel metadata ) {
			return metadata.SchemaElements
				.Where( schemaElement => schemaElement.SchemaElementKind == EdmSchemaElementKind.TypeDefinition
					&& ((IEdmType)schemaElement).TypeKind == EdmTypeKind.Complex )
				.Select( schemaElement => new KeyValuePair<string, IODataMetaComplexType>(
					schemaElement.Name, convertComplexType( (IEdmComplexType)schemaElement ) ) )
				.ToDictionary( x => x.Key, x => x.Value );
		}

		private static Dictionary<string, IODataMetaEntityContainer> ObtainMetaEntityContainers( IEdmModel metadata ) {
			Dictionary<string, IODataMetaEntityContainer> list = new Dictionary<string, IODataMetaEntityContainer>();
			foreach( IEdmSchemaElement schemaItem in metadata.SchemaElements ) {
				if( schemaItem.SchemaElementKind == EdmSchemaElementKind.EntityContainer ) {
					// Looks the container up again by name to list its entity sets; each set keeps
					// only its name and element type name.
					var entitySets = metadata.FindEntityContainer( schemaItem.Name ).EntitySets().ToList()
						.Select( x => new ODataMetaEntitySet( x.Name, x.ElementType.Name, null ) )
						.ToDictionary( x => x.Name, x => (IODataMetaEntitySet)x );

					// Dictionary.Add throws if two containers share a name.
					list.Add( schemaItem.Name, new ODataMetaEntityContainer( schemaItem.Name, entitySets, null, null ) );
				}
			}

			return list;
		}

		internal IEdmModel Metadata { get; private set; }

		/// <summary>
		/// Converts only the type's own key, properties and navigation properties, so inherited
		/// ones are not included, and the annotation dictionary is always empty.
		/// </summary>
		private static IODataMetaEntityType convertEntityType( IEdmEntityType msEntityType ) {
			// A type with no declared key gets an empty key list, so none of its properties are
			// marked as keys.
			List<string> keyPropertyNames = msEntityType.DeclaredKey == null
				? new List<string>()
				: msEntityType.DeclaredKey.Select( x => x.Name ).ToList();

			Dictionary<string, IODataMetaProperty> propertyList = msEntityType.DeclaredProperties
				.Select( x => new KeyValuePair<string, IODataMetaProperty>( x.Name, convertProperty( x, keyPropertyNames ) ) )
				.ToDictionary( y => y.Key, y => y.Value );

			Dictionary<string, IODataMetaNavigationProperty> navigationPropertyList = msEntityType.DeclaredNavigationProperties()
				.Select( x => new KeyValuePair<string, IODataMetaNavigationProperty>( x.Name, convertNavigationProperty( x ) ) )
				.ToDictionary( y => y.Key, y => y.Value );

			Dictionary<IODataAnnotationName, string> annotationList = new Dictionary<IODataAnnotationName, string>();

			return new ODataMetaEntityType( msEntityType.Name, propertyList, navigationPropertyList, annotationList, keyPropertyNames );
		}

		/// <summary>
		/// Complex types have no keys, so an empty key list is passed and every property comes out
		/// as non-key.
		/// </summary>
		private static IODataMetaComplexType convertComplexType( IEdmComplexType msComplexType ) {
			Dictionary<string, IODataMetaProperty> propertyList = msComplexType.DeclaredProperties
				.Select( x => new KeyValuePair<string, IODataMetaProperty>( x.Name, convertProperty( x, new List<string>() ) ) )
				.ToDictionary( y => y.Key, y => y.Value );

			return new ODataMetaComplexType( msComplexType.Name, propertyList );
		}

		/// <summary>
		/// Stores the mapped type kind together with the reference's full type name; the property
		/// counts as a key only if its name is in keysList.
		/// </summary>
		private static ODataMetaProperty convertProperty( IEdmProperty msProperty, IList<string> keysList ) {
			bool isKeyProperty = keysList.Contains( msProperty.Name );
			EdmType propType = ((msProperty).Type.TypeKind() == EdmTypeKind.Complex)
				? EdmType.ComplexType
				: convertEdmType( (msProperty).Type );

			return new ODataMetaProperty( msProperty.Name, propType, (msProperty).Type.FullName(),
				isKeyProperty, null, null );
		}

		private static EdmType convertEdmType( IEdmTypeReference type ) {
			type.TypeKind();

			if( type.TypeKind() == EdmTypeKind.Complex ) return EdmType.ComplexType;
			else return ((int)type.PrimitiveKind()) <= 16 ? (EdmType)type.PrimitiveKind() : unchecked((EdmType)(-1));
		}

		/// <summary>
		/// The navigation property records its name and the full name of its target type reference.
		/// </summary>
		private static ODataMetaNavigationProperty convertNavigationProperty( IEdmProperty msProperty ) {
			return new ODataMetaNavigationProperty( msProperty.Name, msProperty.Type.FullName(), false );
		}

		public override XElement ToXml() {
			return root;
		}
	}
}
