/*
 * Maps TemperatureUnitOfMeasure as an id-and-name lookup; there is no Table call, so the table
 * name comes from the entity name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TemperatureUnitOfMeasureMap : ClassMap<TemperatureUnitOfMeasure>
    {
        public TemperatureUnitOfMeasureMap()
        {
            Id(x => x.Id).Column("TemperatureUnitOfMeasureID");
            Map(x => x.Name).Column("TemperatureUnitOfMeasureName");
        }
    }
}
