/*
 * Maps EquipmentClass to the EquipmentClass table. Each class is many-to-one with an EquipmentType
 * through EquipmentTypeId, and its Name property is stored in the EquipmentClassName column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentClassMap : ClassMap<EquipmentClass>
    {
        // constructors
        public EquipmentClassMap()
        {
            Table("EquipmentClass");

            Id(x => x.Id).Column("EquipmentClassID");
            References(x => x.EquipmentType).Column("EquipmentTypeId");
            Map(x => x.Name).Column("EquipmentClassName");
        }
    }
}
