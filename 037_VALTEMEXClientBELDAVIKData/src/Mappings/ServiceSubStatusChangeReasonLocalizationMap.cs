using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Per-language description of a service sub-status change reason. The table carries the EVNOVIK_
    /// prefix.
    /// </summary>
    public class ServiceSubStatusChangeReasonLocalizationMap : ClassMap<ServiceSubStatusChangeReasonLocalization>
    {
        public ServiceSubStatusChangeReasonLocalizationMap()
        {
            Table("EVNOVIK_ServiceSubStatusChangeReasonLocalization");

            Id(x => x.Id).Column("ServiceSubStatusChangeReasonLocalizationId");

            // LocalizedEntity is the generic name for the owning reason. Its column names the
            // reason explicitly.
            References(x => x.LocalizedEntity).Column("ServiceSubStatusChangeReasonId");
            References(x => x.Language).Column("LanguageId");

            Map(x => x.Description);
        }
    }
}
