/*
 * Maps length unit records for NHibernate; with no Table call, the table name follows whatever
 * mapping conventions are configured.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LengthUnitOfMeasureMap : ClassMap<LengthUnitOfMeasure>
    {
        public LengthUnitOfMeasureMap()
        {
            Id(x => x.Id).Column("LengthUnitOfMeasureId");
            Map(x => x.Name).Column("LengthUnitOfMeasureName");
        }
    }
}
