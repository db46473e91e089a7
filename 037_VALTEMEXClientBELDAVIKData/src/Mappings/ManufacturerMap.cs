/*
 * Maps Manufacturer with its own key in ManufacturerID and a separate ServerID column, plus a
 * Status reference through StatusID and an Approved flag.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ManufacturerMap : ClassMap<Entities.Manufacturer>
    {
        public ManufacturerMap()
        {
            Id(x => x.Id).Column("ManufacturerID");
            Map(x => x.Name).Column("ManufacturerName");
            Map(x => x.ServerId).Column("ServerID");
            References<Entities.Status>(x => x.Status).Column("StatusID");
            Map(x => x.Approved);
        }
    }
}
