/*
 * Maps SpeedUnitOfMeasure without a Table call, so default table naming applies.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class SpeedUnitOfMeasureMap : ClassMap<SpeedUnitOfMeasure>
	{
        public SpeedUnitOfMeasureMap()
		{
			Id(x => x.Id).Column("SpeedUnitOfMeasureId");
			// Name is stored in SpeedUnitOfMeasureName.
			Map(x => x.Name).Column("SpeedUnitOfMeasureName");
		}
	}
}
