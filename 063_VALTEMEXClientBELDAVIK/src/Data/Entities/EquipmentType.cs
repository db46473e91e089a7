/*
 * Holds only a name for an equipment type, which EquipmentClass and Equipment reference.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class EquipmentType : DataEntityBase<IEquipmentType>, IEquipmentType
    {
        public virtual string Name { get; set; }
    }

}
