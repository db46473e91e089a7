/*
 * Maps the per-language descriptions of a spare part to EVNOVIK_SparePartLocalization, with each
 * row linking one Language and one SparePart.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartLocalizationMap: ClassMap<SparePartLocalization>
    {
        public SparePartLocalizationMap()
        {
            //Configuring Spare Part localization table
            Table("EVNOVIK_SparePartLocalization");
            Id(x => x.Id).Column("SparePartLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            // SparePartID is the same key column that SparePartMap uses for its Localizations
            // collection.
            References(x => x.SparePart).Column("SparePartID");
        }
    }
}
