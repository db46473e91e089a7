/*
 * Maps one description per model type and language to the ModelTypeLocalization table. ModelTypeID
 * and LanguageID are many-to-one foreign keys, and Description takes its column name from the
 * property.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeLocalizationMap : ClassMap<ModelTypeLocalization>
    {
        public ModelTypeLocalizationMap()
        {
            Table("ModelTypeLocalization");
            Id(x => x.Id).Column("ModelTypeLocalizationID");
            References(x => x.ModelType).Column("ModelTypeID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
        }
    }
}
