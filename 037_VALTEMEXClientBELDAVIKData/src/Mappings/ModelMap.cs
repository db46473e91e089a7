/*
 * Maps Model to its table keyed by ModelID, with Name stored as ModelName and many-to-one
 * references to Manufacturer, Family, ModelType and Status through their ID columns.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelMap : ClassMap<Entities.Model>
    {
        public ModelMap()
        {
            Id(x => x.Id).Column("ModelID");
            Map(x => x.ServerId);
            Map(x => x.Name).Column("ModelName");
            // Uses the same ManufacturerID column name as the Device mapping, so both tables point
            // at one manufacturer key.
            References<Entities.Manufacturer>(x => x.Manufacturer).Column("ManufacturerID");
            Map(x => x.ProductHierarchy);
            Map(x => x.MaterialDescription);
            Map(x => x.SAPDefined);

            References<Entities.Family>(x => x.Family).Column("FamilyID");

            References<Entities.ModelType>(x => x.ModelType).Column("ModelTypeID");

            References<Entities.Status>(x => x.Status).Column("StatusID");

            Map(x => x.IsGeneric);
            Map(x => x.Approved);
        }
    }
}
