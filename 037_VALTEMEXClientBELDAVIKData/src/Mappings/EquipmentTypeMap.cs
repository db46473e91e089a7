/*
 * Maps EquipmentType to the EquipmentType table, keyed by EquipmentTypeID, with Name stored in
 * EquipmentTypeName. Both Equipment and EquipmentClass reference it through an EquipmentTypeId
 * column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentTypeMap : ClassMap<EquipmentType>
    {
        // constructors
        public EquipmentTypeMap()
        {
            Table("EquipmentType");

            Id(x => x.Id)
                .Column("EquipmentTypeID"); 
            
            Map(x => x.Name)
                .Column("EquipmentTypeName");
        }
    }
}
