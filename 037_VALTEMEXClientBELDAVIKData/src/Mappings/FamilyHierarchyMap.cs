/*
 * Maps FamilyHierarchy with a self-reference: ParentID points at another FamilyHierarchy row, so
 * entries chain upward into a tree of names.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FamilyHierarchyMap : ClassMap<Entities.FamilyHierarchy>
    {
        public FamilyHierarchyMap()
        {
            Id(x => x.Id).Column("FamilyHierarchyID");
            Map(x => x.Name);
            References<Entities.FamilyHierarchy>(x => x.Parent).Column("ParentID");
        }
    }
}
