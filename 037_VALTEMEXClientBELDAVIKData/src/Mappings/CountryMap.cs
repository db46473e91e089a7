/*
 * Maps Country entities onto the Country table, keyed by CountryID, with Code and Description in
 * columns named after their properties.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CountryMap : ClassMap<Country>
    {
        // constructors
        public CountryMap()
        {
            Table("Country");

            Id(x => x.Id)
              .Column("CountryID");

            Map(x => x.Code);
            Map(x => x.Description);
        }
    }
}
