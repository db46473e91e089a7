/*
 * Maps Family entities with Fluent NHibernate, keyed on FamilyID, with the name stored in a
 * FamilyName column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FamilyMap : ClassMap<Family>
    {
        public FamilyMap()
        {
            Id(x => x.Id).Column("FamilyID");
            Map(x => x.Name).Column("FamilyName");
        }
    }
}
