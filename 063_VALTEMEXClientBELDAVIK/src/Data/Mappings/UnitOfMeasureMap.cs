/*
 * Maps UnitOfMeasure with UnitOfMeasureID as the key, and reads and writes its Name property
 * through the UnitOfMeasureName column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Enumerations;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class UnitOfMeasureMap : ClassMap<UnitOfMeasure>
    {
        public UnitOfMeasureMap()
        {
            Id(x => x.Id).Column("UnitOfMeasureID");
            Map(x => x.Name).Column("UnitOfMeasureName");
        }
    }
}
