/*
 * Maps UnitOfMeasure as an id and a name. Both columns carry a UnitOfMeasure prefix, so each needs
 * an explicit Column call.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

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
