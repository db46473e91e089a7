using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ShippingMethod"/> entity and EVNOVIK_ShippingMethod database table.
	/// </summary>
	public class ShippingMethodMap : ClassMap<ShippingMethod>
	{
		public ShippingMethodMap()
		{
			Table("EVNOVIK_ShippingMethod");
			Id(x => x.Id).Column("ShippingMethodId");
			// The column name comes from the property name.
			Map(x => x.Code);
		}
	}
}
