/*
 * Declares an equipment type entity that carries only a name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEquipmentType : IEntity, IEntity<IEquipmentType>
    {
        string Name { get; set; }
    }
}
