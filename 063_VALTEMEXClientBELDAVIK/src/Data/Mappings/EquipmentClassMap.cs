/*
 * Maps EquipmentClass to the EquipmentClass table, keyed by EquipmentClassID, with a many-to-one
 * link to its equipment type.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentClassMap : ClassMap<EquipmentClass>
    {
        public EquipmentClassMap()
        {
            Table("EquipmentClass");
            this.Id(x => x.Id).Column("EquipmentClassID");
            this.References(x => x.EquipmentType).Column("EquipmentTypeId");
            // The Name property is stored in the EquipmentClassName column, not in a column called
            // Name.
            this.Map(x => x.Name).Column("EquipmentClassName");
        }
    }
}
