using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// The table carries an EVNOVIK_ prefix that the class name lacks, so the explicit Table call must
    /// stay.
    /// </summary>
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
