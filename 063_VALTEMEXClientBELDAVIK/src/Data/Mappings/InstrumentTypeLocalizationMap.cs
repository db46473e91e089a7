/*
 * Maps a per-language description of an instrument type to the InstrumentTypeLocalization table,
 * keyed by InstrumentTypeLocalizationID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class InstrumentTypeLocalizationMap : ClassMap<InstrumentTypeLocalization>
    {
        public InstrumentTypeLocalizationMap()
        {
            Table("InstrumentTypeLocalization");
            this.Id(x => x.Id).Column("InstrumentTypeLocalizationID");
            // Language and InstrumentType are many-to-one links stored as the LanguageID and
            // InstrumentTypeID foreign keys, so several rows may point to one instrument type.
            this.References(x => x.Language).Column("LanguageID");
            this.Map(x => x.Description);
            this.References(x => x.InstrumentType).Column("InstrumentTypeID");
        }
    }
}
