/*
 * Maps PlatterShape as an id and a name, stored in PlatterShapeID and PlatterShapeName. The
 * Eccentricity map links to it by PlatterShapeID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class PlatterShapeMap : ClassMap<PlatterShape>
    {
        public PlatterShapeMap()
        {
            Id(x => x.Id).Column("PlatterShapeID");

            Map(x => x.Name).Column("PlatterShapeName");
        }
    }
}
