/*
 * Wraps one property read from an online OData source together with its EDM property metadata, and
 * turns it into an XML fragment. The constructors decide what is stored as the value: complex EDM
 * types become a nested ODataPropertyMap, other values are kept as given, and the name-only form
 * starts with a null value. ToXml writes the name, a complex flag, the value as nested XML or
 * text, and the value's runtime type name.
 */
namespace SAP.Data.OData.Online
{
    #region using

    using System;
    using Microsoft.Data.Edm;
    using System.Xml.Linq;
    using SAP.Data.OData.Metadata;

    #endregion

    /// <summary>
    /// Represents one property element for data service representation.
    /// </summary>
    public class ODataProperty : SAP.Data.OData.ODataProperty
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataProperty"/> class.
        /// </summary>
        /// <param name="propertyMetadata">Property metadata.</param>
        /// <param name="property">
        /// The odata property.
        /// </param>
        internal ODataProperty(IEdmProperty propertyMetadata, Microsoft.Data.OData.ODataProperty property)
            : base(property.Name)
        {
            // PropertyMetadata must be set before the next line, because IsEdmTypeComplex reads
            // its type kind.
            this.PropertyMetadata = propertyMetadata;
            this.value = this.IsEdmTypeComplex() ? new ODataPropertyMap(propertyMetadata, property) : property.Value;
        }

        internal ODataProperty(IEdmProperty propertyMetadata, Microsoft.Data.OData.ODataProperty property, object propertyValue)
            : base(property.Name)
        {
            this.PropertyMetadata = propertyMetadata;
            this.value = propertyValue;
        }

        internal ODataProperty(IEdmProperty propertyMetadata, string propertyName)
            : base(propertyName)
        {
            this.PropertyMetadata = propertyMetadata;
            this.value = null;
        }

        private bool IsEdmTypeComplex()
        {
            return this.PropertyMetadata.Type.Definition.TypeKind == EdmTypeKind.Complex;
        }

        internal IEdmProperty PropertyMetadata { get; private set; }

        #endregion

        /// <summary>
        /// Returns XML fragment for this property.
        /// </summary>
        /// <returns>Xml fragment for this property.</returns>
        public override XElement ToXml()
        {
            object valueToProcess = null;
            bool isComplex = false;

            if (value is IODataPropertyMap)
            {
                valueToProcess = ((ODataPropertyMap)value).ToXml();
                isComplex = true;
            }
            else
            {
                valueToProcess = value == null ? null : value.ToString();
            }

            // For example, an Int32 value 5 gives vd "5" and vdt "System.Int32", while a null
            // value leaves both elements empty.
            var valueDataType = value != null ? value.GetType().FullName : null;

            try
            {
                return new XElement(
                "p",
                new XElement(
                    "n",
                    this.name),
                new XElement(
                    "p",
                        new XAttribute("ipm", isComplex),
                    new XElement("vd", valueToProcess),
                    new XElement("vdt", valueDataType)));
            }
            catch (Exception)
            {
                // Any failure while building the element yields null instead of an exception, so
                // callers must check the result.
                return null;
            }
        }

        /// <summary>
        /// Rebuilds a property from its XML form through the base constructor, and PropertyMetadata
        /// is left unset here.
        /// </summary>
        public ODataProperty(XElement xElement, IODataMetadata metadata):
          base(xElement)
        {
        }
    }
}
