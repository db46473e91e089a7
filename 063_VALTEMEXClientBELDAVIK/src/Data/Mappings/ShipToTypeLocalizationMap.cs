using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ShipToTypeLocalization"/> entity and EVNOVIK_ShipToTypeLocalization database table.
	/// </summary>
	public class ShipToTypeLocalizationMap : ClassMap<ShipToTypeLocalization>
	{
		public ShipToTypeLocalizationMap()
		{
			Table("EVNOVIK_ShipToTypeLocalization");
			Id(x => x.Id).Column("ShipToTypeLocalizationId");
			// Each row links one ship-to type to one language through ShipToTypeId and LanguageId.
			References(x => x.LocalizedEntity).Column("ShipToTypeId");
			Map(x => x.Description);
			References(x => x.Language).Column("LanguageId");
		}
	}
}
