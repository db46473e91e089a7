/*
 * Maps ServiceHierarchy rows. Each row is tied to one model type and holds a SAP id, division,
 * service business unit and a level-3 description.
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
            References(x => x.ModelType).Column("ModelTypeID");
            Map(x => x.SapId);
            Map(x => x.Division);
            Map(x => x.ServiceBusinessUnit);
            Map(x => x.Level3Description);
        }
    }
}
