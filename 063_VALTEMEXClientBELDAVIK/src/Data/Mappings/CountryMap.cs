/*
 * Maps the Country entity to the Country table for Fluent NHibernate, keyed by CountryID, with
 * Code and Description columns named after their properties.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CountryMap : ClassMap<Country>
    {
        public CountryMap()
        {
            Table("Country");
            this.Id(x => x.Id).Column("CountryID");
            this.Map(x => x.Code);
            this.Map(x => x.Description);
        }
    }
}
