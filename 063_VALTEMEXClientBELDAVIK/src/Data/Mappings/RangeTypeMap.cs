/*
 * Fluent NHibernate mapping for RangeType; the Name property is stored in the RangeTypeName
 * column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class RangeTypeMap : ClassMap<RangeType>
	{
		public RangeTypeMap() {
			Id(x => x.Id).Column("RangeTypeID");
			Map(x => x.Name).Column("RangeTypeName");
         Map(x => x.NumberOfRanges);
		}
	}
}
