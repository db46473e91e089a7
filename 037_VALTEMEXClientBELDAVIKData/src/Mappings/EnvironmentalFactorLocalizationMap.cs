/*
 * Maps localized environmental factor descriptions.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EnvironmentalFactorLocalizationMap : ClassMap<EnvironmentalFactorLocalization>
    {
        public EnvironmentalFactorLocalizationMap()
        {
            Table("EnvironmentalFactorLocalization");
            // The identity is the pair of factor code and language, with no surrogate Id.
            CompositeId()
                .KeyReference(x => x.EnvironmentalFactor, "EnvironmentalFactorCode")
                .KeyReference(x => x.Language, "LanguageID");
            Map(x => x.Description);
        }
    }
}
