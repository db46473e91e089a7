using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ShippingMethodLocalization"/> entity and EVNOVIK_ShippingMethodLocalization database table.
	/// </summary>
	public class ShippingMethodLocalizationMap : ClassMap<ShippingMethodLocalization>
	{
		public ShippingMethodLocalizationMap()
		{
			Table("EVNOVIK_ShippingMethodLocalization");
			Id(x => x.Id).Column("ShippingMethodLocalizationId");
			// Each row links one shipping method to one language through ShippingMethodId and
			// LanguageId.
			References(x => x.LocalizedEntity).Column("ShippingMethodId");
			Map(x => x.Description);
			References(x => x.Language).Column("LanguageId");
		}
	}
}
