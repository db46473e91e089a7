/*
 * Maps SpeedTimeUnitOfMeasure to a lookup table of the same name, keyed by
 * SpeedTimeUnitOfMeasureID, with one UnitOfMeasure column holding the unit value.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SpeedTimeUnitOfMeasureMap : ClassMap<SpeedTimeUnitOfMeasure>
    {
        // constructors
        public SpeedTimeUnitOfMeasureMap()
        {
            Table("SpeedTimeUnitOfMeasure");

            Id(x => x.Id)
              .Column("SpeedTimeUnitOfMeasureID");

            Map(x => x.UnitOfMeasure);
        }
    }
}
