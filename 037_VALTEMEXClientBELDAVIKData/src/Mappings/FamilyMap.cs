/*
 * Maps Family to a table keyed by FamilyID, with Name stored in the FamilyName column.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FamilyMap : ClassMap<Entities.Family>
    {
        public FamilyMap()
        {
            Id(x => x.Id).Column("FamilyID");
            Map(x => x.Name).Column("FamilyName");
        }
    }
}
