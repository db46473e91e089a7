/*
 * Maps StateProvince lookup rows with a code and description; each row references its Country
 * through the CountryID foreign key.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class StateProvinceMap : ClassMap<StateProvince>
    {
        public StateProvinceMap()
        {
            Table("StateProvince");

            Id(x => x.Id).Column("StateProvinceID");
            Map(x => x.Code);
            Map(x => x.Description);
            References(x => x.Country).Column("CountryID");
        }
    }
}
