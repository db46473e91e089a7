/*
 * Maps the Status lookup entity, with the key in StatusID and Name stored in the StatusName
 * column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class StatusMap : ClassMap<Status>
    {
        public StatusMap()
        {
            Id(x => x.Id).Column("StatusID");
            Map(x => x.Name).Column("StatusName");
        }
    }
}
