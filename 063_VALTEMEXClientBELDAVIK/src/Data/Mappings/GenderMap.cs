/*
 * Maps the Gender table to entities that hold only an Id and a Code. GenderLocalization rows point
 * back here through GenderId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class GenderMap : ClassMap<Gender>
    {
        public GenderMap()
        {
            Table("Gender");
            Id(x => x.Id).Column("GenderId");
            Map(x => x.Code);
            
        }
    }

}
