namespace SAP.Data.OData.Online
{
    #region

    using System.Linq;
    using Microsoft.Data.Edm;

    #endregion

    /// <summary>
    /// <para>Represents a complex object, implementation of IODataPropertymap for Online source.</para>
    /// </summary>
    /// <seealso cref="IODataPropertyMap" />
    /// <seealso cref="ODataPropertyMap" />
    public class ODataPropertyMap : SAP.Data.OData.ODataPropertyMap
    {
        /// <summary>
        ///  Gets the property metadata.
        /// </summary>
        internal IEdmProperty Metadata { get; private set; }

        /// <summary>
        /// Initializes an empty <see cref="ODataPropertyMap"/>.
        /// </summary>
        public ODataPropertyMap()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataPropertyMap"/> class from converted properties.
        /// </summary>
        internal ODataPropertyMap(System.Collections.Generic.Dictionary<string, IODataProperty> properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataPropertyMap"/> class.
        /// </summary>
        /// <param name="propertyMetadata">
        /// The property metadata.
        /// </param>
        /// <param name="property">
        /// The property.
        /// </param>
        internal ODataPropertyMap(IEdmProperty propertyMetadata, Microsoft.Data.OData.ODataProperty property)
            : base(
                ODataUtilities.ConvertComplexProperties(
                    (Microsoft.Data.OData.ODataComplexValue)property.Value,
                    (IEdmComplexType)propertyMetadata.DeclaringType.DeclaredProperties.Single(t => t.Name == property.Name).Type.Definition))
        {
        }
    }
}
