/*
 * Maps one description per service sub-status and language. Unlike the change-reason localization,
 * the parent reference is named ServiceSubStatus rather than LocalizedEntity, and the table has no
 * EVNOVIK_ prefix.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubStatusLocalizationMap : ClassMap<ServiceSubStatusLocalization>
    {
        public ServiceSubStatusLocalizationMap()
        {
            Table("ServiceSubStatusLocalization");

            Id(x => x.Id).Column("ServiceSubStatusLocalizationId");

            References(x => x.ServiceSubStatus).Column("ServiceSubStatusId");
            References(x => x.Language).Column("LanguageId");

            Map(x => x.Description);
        }
    }
}
