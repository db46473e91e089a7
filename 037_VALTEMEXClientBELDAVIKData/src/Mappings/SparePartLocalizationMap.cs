/*
 * Maps per-language spare part descriptions. Each row references one SparePart through
 * SparePartID, the same column SparePartMap uses as the key of its Localizations collection.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartLocalizationMap : ClassMap<SparePartLocalization>
    {
        public SparePartLocalizationMap()
        {
            Table("EVNOVIK_SparePartLocalization");

            Id(x => x.Id).Column("SparePartLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.SparePart).Column("SparePartID");
        }
    }
}
