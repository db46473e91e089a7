/*
 * Names an equipment class and links it to its equipment type.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEquipmentClass : IEntity, IEntity<IEquipmentClass>
    {
        IEquipmentType EquipmentType { get; set; }
        string Name { get; set; }
    }
}
