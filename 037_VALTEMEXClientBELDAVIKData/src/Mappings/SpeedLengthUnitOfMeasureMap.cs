/*
 * Maps SpeedLengthUnitOfMeasure to a lookup table of the same name, keyed by
 * SpeedLengthUnitOfMeasureID; its only other column holds the UnitOfMeasure value.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SpeedLengthUnitOfMeasureMap : ClassMap<SpeedLengthUnitOfMeasure>
    {
        // constructors
        public SpeedLengthUnitOfMeasureMap()
        {
            Table("SpeedLengthUnitOfMeasure");

            Id(x => x.Id)
              .Column("SpeedLengthUnitOfMeasureID");

            Map(x => x.UnitOfMeasure);
        }
    }
}
