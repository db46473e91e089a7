/*
 * Maps model type descriptions per language to the ModelTypeLocalization table, with one reference
 * to the described model type and one to the language.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeLocalizationMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.ModelTypeLocalization>
    {
        public ModelTypeLocalizationMap()
        {
            this.Table("ModelTypeLocalization");
            // This mapping spells its identifier and foreign key columns with an upper-case ID
            // suffix.
            this.Id(x => x.Id).Column("ModelTypeLocalizationID");
            this.References(x => x.ModelType).Column("ModelTypeID");
            this.References(x => x.Language).Column("LanguageID");
            this.Map(x => x.Description);
        }
    }
}
