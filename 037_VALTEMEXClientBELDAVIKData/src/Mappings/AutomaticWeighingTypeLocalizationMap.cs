/*
 * Maps one localized description row with its own Id and many-to-one links to a language and a
 * weighing type, so a type's text can be looked up per language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AutomaticWeighingTypeLocalizationMap : ClassMap<AutomaticWeighingTypeLocalization>
    {
        public AutomaticWeighingTypeLocalizationMap()
        {
            Table("AutomaticWeighingTypeLocalization");
            Id(x => x.Id).Column("AutomaticWeighingTypeLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            // Foreign key AutomaticWeighingTypeID; AutomaticWeighingTypeMap maps no collection
            // back to these rows.
            References(x => x.AutomaticWeighingType).Column("AutomaticWeighingTypeID");
        }
    }
}
