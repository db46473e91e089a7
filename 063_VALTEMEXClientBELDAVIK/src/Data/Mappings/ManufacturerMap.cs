/*
 * Maps Manufacturer entities with Fluent NHibernate: key, name and server columns, plus a
 * many-to-one link to a status row through StatusID.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ManufacturerMap : ClassMap<Manufacturer>
    {
        public ManufacturerMap()
        {
            Id(x => x.Id).Column("ManufacturerID");
            Map(x => x.Name).Column("ManufacturerName");
            Map(x => x.ServerId).Column("ServerID");
            References(x => x.Status).Column("StatusID");
        }
    }
}
