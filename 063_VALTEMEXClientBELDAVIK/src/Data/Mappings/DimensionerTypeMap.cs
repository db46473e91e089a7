/*
 * Maps DimensionerType to its table, storing the Type property in the DimensionerTypeCode column
 * next to the key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class DimensionerTypeMap : ClassMap<DimensionerType>
	{
		public DimensionerTypeMap()
		{
			Table("DimensionerType");

			Id(x => x.Id).Column("DimensionerTypeId");
			Map(x => x.Type).Column("DimensionerTypeCode");
		}
	}
}
