/*
 * Maps per-language InstrumentType descriptions to the InstrumentTypeLocalization table. Each row
 * references one Language by LanguageID and one InstrumentType by InstrumentTypeID, so a type's
 * descriptions are found by its key and chosen by language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class InstrumentTypeLocalizationMap : ClassMap<InstrumentTypeLocalization>
    {
        // constructors
        public InstrumentTypeLocalizationMap()
        {
            Table("InstrumentTypeLocalization");

            Id(x => x.Id).Column("InstrumentTypeLocalizationID");

            References(x => x.Language)
                .Column("LanguageID");

            Map(x => x.Description);

            References(x => x.InstrumentType)
                .Column("InstrumentTypeID");
        }
    }
}
