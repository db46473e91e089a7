/*
 * Maps ServiceHierarchy to the ServiceHierarchy table and links each entry to a model type through
 * ModelTypeID. ServiceHierarchyLocalizationMap points back here by ServiceHierarchyID.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceHierarchyMap : ClassMap<ServiceHierarchy>
    {
        public ServiceHierarchyMap()
        {
            Table("ServiceHierarchy");
            Id(x => x.Id).Column("ServiceHierarchyID");
            // This is many-to-one, so several hierarchy rows may name the same model type.
            References(x => x.ModelType).Column("ModelTypeID");
            Map(x => x.SapId);
            Map(x => x.Division);
            Map(x => x.ServiceBusinessUnit);
            Map(x => x.Level3Description);
        }
    }
}
