/*
 * Holds one navigation property of an entity: whether its content is inline, what kind of content
 * it is, and the content itself. For the Entity and EntitySet kinds the content is an entity or a
 * set. The XML constructor reads the association path, the inline flag and the kind by name, then
 * builds the content from the nc element according to that kind. ToXml writes the path, the flag
 * and the kind.
 */
namespace SAP.Data.OData
{
    using System.Xml.Linq;

    /// <summary>
    /// A navigation property of an entity: a link path to the related data, or the related entity or set inline.
    /// </summary>
    public class ODataNavigationProperty : IODataNavigationProperty, IODataSerializable
    {
        protected bool hasNavigationInline;
        protected NavigationPropertyType navigationType;
        protected object navigationContent;

        public ODataNavigationProperty(bool hasNavigationInline, NavigationPropertyType navigationType, object navigationContent = null)
        {
            this.hasNavigationInline = hasNavigationInline;
            this.navigationType = navigationType;
            this.navigationContent = navigationContent;
        }

        protected internal ODataNavigationProperty(XElement xElement)
        {
            this.AssociationResourcePath = ODataEntity.Text(xElement, "arp");
            // The hni and nt elements must both be present; the kind is parsed by its enum name,
            // such as EntitySet.
            this.hasNavigationInline = bool.Parse(xElement.Element("hni").Value);
            this.navigationType = (NavigationPropertyType)System.Enum.Parse(typeof(NavigationPropertyType), xElement.Element("nt").Value);
            var content = xElement.Element("nc");
            switch (this.navigationType)
            {
                case NavigationPropertyType.Entity:
                    this.navigationContent = new ODataEntity(content.Element("e"));
                    break;
                case NavigationPropertyType.EntitySet:
                    this.navigationContent = new ODataEntitySet(content.Element("es"));
                    break;
                default:
                    // For None and Child the content is the text of nc, or null when nc is missing
                    // or empty.
                    this.navigationContent = ODataEntity.Text(xElement, "nc");
                    break;
            }
        }

        public virtual NavigationPropertyType NavigationType
        {
            get { return this.navigationType; }
            set { this.navigationType = value; }
        }

        public virtual object NavigationContent
        {
            get { return this.navigationContent; }
            set { this.navigationContent = value; }
        }

        public bool HasNavigationInline { get { return this.hasNavigationInline; } }

        /// <summary>
        /// Set only by the XML constructor or by derived classes; the public constructor leaves it
        /// null.
        /// </summary>
        public string AssociationResourcePath { get; protected set; }

        public virtual XElement ToXml()
        {
            return new XElement("np",
                new XElement("arp", this.AssociationResourcePath),
                new XElement("hni", this.hasNavigationInline),
                new XElement("nt", this.navigationType));
        }
    }
}
