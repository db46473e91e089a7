/*
 * Maps SpeedUnitOfMeasure by SpeedUnitOfMeasureId, with Name stored in SpeedUnitOfMeasureName.
 * There is no Table call, so the table name comes from Fluent NHibernate's default or configured
 * conventions.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SpeedUnitOfMeasureMap : ClassMap<SpeedUnitOfMeasure>
    {
        // constructors
        public SpeedUnitOfMeasureMap()
        {
            Id(x => x.Id).Column("SpeedUnitOfMeasureId");
            Map(x => x.Name).Column("SpeedUnitOfMeasureName");
        }
    }
}
