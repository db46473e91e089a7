/*
 * Names an equipment class and links it to the equipment type it belongs to.
 * BestMeasurementCapability and Equipment both refer to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class EquipmentClass : DataEntityBase<IEquipmentClass>, IEquipmentClass
    {
        public virtual IEquipmentType EquipmentType { get; set; }
        public virtual string Name { get; set; }
    }

}
