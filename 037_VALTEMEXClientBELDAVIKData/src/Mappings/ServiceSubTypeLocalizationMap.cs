/*
 * Maps per-language descriptions of a service sub type to EVNOVIK_ServiceSubTypeLocalization, with
 * references to the ServiceSubType and its Language.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubTypeLocalizationMap : ClassMap<ServiceSubTypeLocalization>
    {
        public ServiceSubTypeLocalizationMap()
        {
            Table("EVNOVIK_ServiceSubTypeLocalization");

            Id(x => x.Id).Column("ServiceSubTypeLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.ServiceSubType).Column("ServiceSubTypeID");
        }
    }
}
