using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ShipToType"/> entity and EVNOVIK_ShipToType database table.
	/// </summary>
	public class ShipToTypeMap : ClassMap<ShipToType>
	{
		public ShipToTypeMap()
		{
			Table("EVNOVIK_ShipToType");
			Id(x => x.Id).Column("ShipToTypeId");
			// The column name comes from the property name.
			Map(x => x.Code);
		}
	}
}
