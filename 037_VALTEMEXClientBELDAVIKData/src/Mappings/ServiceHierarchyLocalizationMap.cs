/*
 * Maps per-language descriptions of a service hierarchy entry. Each row references one
 * ServiceHierarchy and one Language.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceHierarchyLocalizationMap : ClassMap<ServiceHierarchyLocalization>
    {
        public ServiceHierarchyLocalizationMap()
        {
            Table("ServiceHierarchyLocalization");

            Id(x => x.Id).Column("ServiceHierarchyLocalizationID");
            // ServiceHierarchyMap declares no collection of these rows, so they are reached only
            // from this side.
            References(x => x.ServiceHierarchy).Column("ServiceHierarchyID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
        }
    }
}
