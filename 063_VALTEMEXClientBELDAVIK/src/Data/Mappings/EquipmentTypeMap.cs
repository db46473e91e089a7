/*
 * Maps EquipmentType to its table, with the key in EquipmentTypeID and Name in EquipmentTypeName,
 * which lets Equipment's EquipmentTypeId reference resolve.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentTypeMap : ClassMap<EquipmentType>
    {
        public EquipmentTypeMap()
        {
            Table("EquipmentType");
            Id(x => x.Id).Column("EquipmentTypeID");
            Map(x => x.Name).Column("EquipmentTypeName");
        }
    }
}
