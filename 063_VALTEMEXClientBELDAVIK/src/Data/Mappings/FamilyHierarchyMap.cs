/*
 * Maps FamilyHierarchy entities to a table with Fluent NHibernate, including a self-reference to a
 * parent row through the ParentID column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FamilyHierarchyMap : ClassMap<FamilyHierarchy>
    {
        public FamilyHierarchyMap()
        {
            Id(x => x.Id).Column("FamilyHierarchyID");
            Map(x => x.Name);
            References(x => x.Parent).Column("ParentID");
        }
    }
}
