/*
 * Wraps a navigation link read from an OData feed as this library's navigation property and
 * round-trips it to and from a compact XML form. Assigning NavigationContent sets the navigation
 * type and the inline flag to match the content's runtime type, and assigning NavigationType
 * clears the content. ToXml writes the content under the current type, and the XElement
 * constructor reads it back, with the collection flag stored under its own key.
 */
using System;
using System.Xml.Linq;
using SAP.Data.OData;

namespace SAP.Data.OData.Online
{
	public class ODataNavigationProperty : SAP.Data.OData.ODataNavigationProperty
	{
		protected const string KeyIsCollection = "ic";

		internal bool IsCollection { get; private set; }

		internal ODataNavigationProperty( Microsoft.Data.OData.ODataNavigationLink navigationLink, Uri baseUri )
			: base( false, NavigationPropertyType.None, null )
		{
			// Reading Value requires the link's IsCollection to be set; a null value throws here.
			this.IsCollection = navigationLink.IsCollection.Value;
			this.hasNavigationInline = false;
			this.navigationType = NavigationPropertyType.None;
			if ( navigationLink.Url != null )
			{
				// With a base URI the stored path is relative to it; the string assignment also
				// routes through the override, marking the property as not inline.
				this.NavigationContent = this.AssociationResourcePath = baseUri == null ? navigationLink.Url.OriginalString : baseUri.MakeRelativeUri( navigationLink.Url ).OriginalString;
			}
		}

		public override NavigationPropertyType NavigationType
		{
			get
			{
				return base.NavigationType;
			}
			set
			{
				// Changing the type discards any content, which also resets the inline flag, so
				// content and type cannot disagree.
				this.NavigationContent = null;
				base.NavigationType = value;
			}
		}

		public override object NavigationContent
		{
			get
			{
				return base.NavigationContent;
			}
			set
			{
				this.hasNavigationInline = false;
				// Null or any other object type leaves navigationType as it was, with inline
				// false.
				if ( value != null )
				{
					if ( value is string )
					{
						this.navigationType = NavigationPropertyType.None;
					}
					else if ( value is IODataEntity )
					{
						this.navigationType = NavigationPropertyType.Entity;
						this.hasNavigationInline = true;
					}
					else if ( value is IODataEntitySet )
					{
						this.navigationType = NavigationPropertyType.EntitySet;
						this.hasNavigationInline = true;
					}
				}
				base.NavigationContent = value;
			}
		}

		public override XElement ToXml()
		{
			object nc = null;
			switch ( this.NavigationType )
			{
				case NavigationPropertyType.None:
					nc = this.navigationContent;
					break;
				case NavigationPropertyType.Entity:
					// Entity and EntitySet content is expected to be the concrete ODataEntity or
					// ODataEntitySet, since the casts fail otherwise.
					nc = ( (ODataEntity)this.navigationContent ).ToXml();
					break;
				case NavigationPropertyType.EntitySet:
					nc = ( (ODataEntitySet)this.navigationContent ).ToXml();
					break;
			}

			return new XElement( "np",
				new XElement( "arp", this.AssociationResourcePath ),
				new XElement( "hni", this.HasNavigationInline ),
				new XElement( KeyIsCollection, this.IsCollection ),
				new XElement( "nc", nc ),
				new XElement( "nt", this.NavigationType )
			);
		}

		public ODataNavigationProperty( XElement xElement )
			: base( xElement )
		{
			// Only the collection flag is read here; everything else comes from the base XElement
			// constructor.
			this.IsCollection = bool.Parse( xElement.Element( KeyIsCollection ).Value );
		}
	}
}
