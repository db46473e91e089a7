/*
 * Maps Model entities with Fluent NHibernate, linking each model to its manufacturer, family,
 * model type and status rows through foreign key columns.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelMap : ClassMap<Model>
    {
        public ModelMap()
        {
            Id(x => x.Id).Column("ModelID");
            // Without a Column call, Fluent NHibernate uses the property name as the column name.
            Map(x => x.ServerId);
            Map(x => x.Name).Column("ModelName");
            References(x => x.Manufacturer).Column("ManufacturerID");
            Map(x => x.ProductHierarchy);
            Map(x => x.MaterialDescription);
            Map(x => x.SAPDefined);
            References(x => x.Family).Column("FamilyID");
            References(x => x.ModelType).Column("ModelTypeID");
            References(x => x.Status).Column("StatusID");
            Map(x => x.IsGeneric);
        }
    }
}
