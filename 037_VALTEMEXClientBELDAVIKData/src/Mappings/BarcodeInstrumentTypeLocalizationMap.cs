/*
 * Maps localized barcode instrument type descriptions.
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
            // There is no surrogate Id: NHibernate treats the pair of type and language foreign
            // keys as the row's identity.
            CompositeId()
                .KeyReference(x => x.BarcodeInstrumentType, "BarcodeInstrumentTypeId")
                .KeyReference(x => x.Language, "LanguageId");

            Map(x => x.Description);
        }
    }
}
