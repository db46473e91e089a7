/*
 * Contract for a validatable entity holding only an equipment type's name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IEquipmentType : IEntity<IEquipmentType>, IValidate
    {
        // Name
        string Name { get; set; }
    }
}
