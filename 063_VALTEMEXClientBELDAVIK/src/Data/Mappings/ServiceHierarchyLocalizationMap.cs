/*
 * Maps a localized description of a service hierarchy entry, linking each row to one
 * ServiceHierarchy and one Language through foreign-key columns.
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
            // References is many-to-one, so several localization rows may share one
            // ServiceHierarchyID.
            References(x => x.ServiceHierarchy).Column("ServiceHierarchyID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
        }
    }
}
