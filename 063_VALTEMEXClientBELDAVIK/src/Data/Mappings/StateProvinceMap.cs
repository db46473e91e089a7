/*
 * Maps StateProvince to the StateProvince table with a code, a description and a many-to-one
 * Country link.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class StateProvinceMap : ClassMap<StateProvince>
    {
        public StateProvinceMap()
        {
            //Configuring State/Provice table
            Table("StateProvince");
            Id(x => x.Id).Column("StateProvinceID");
            Map(x => x.Code);
            Map(x => x.Description);
            // CountryID is the foreign key column to the Country entity.
            References(x => x.Country).Column("CountryID");
        }
    }
}
