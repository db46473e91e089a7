/*
 * Maps localized descriptions to the BarcodeInstrumentTypeLocalization table, with one row for
 * each pairing of a BarcodeInstrumentType and a Language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BarcodeInstrumentTypeLocalizationMap : ClassMap<BarcodeInstrumentTypeLocalization>
    {
        public BarcodeInstrumentTypeLocalizationMap()
        {
            Table("BarcodeInstrumentTypeLocalization");

            // The key is the pair of foreign keys, so each type and language pair holds one
            // Description; NHibernate expects such entities to override Equals and GetHashCode.
            CompositeId()
                .KeyReference(x => x.BarcodeInstrumentType, "BarcodeInstrumentTypeId")
                .KeyReference(x => x.Language, "LanguageId");

            Map(x => x.Description);
        }
    }
}
