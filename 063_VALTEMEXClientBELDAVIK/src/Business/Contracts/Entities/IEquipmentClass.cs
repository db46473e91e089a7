/*
 * Contract for a validatable entity naming an equipment class, each class belonging to one
 * equipment type.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IEquipmentClass : IEntity<IEquipmentClass>, IValidate
    {
        // Equipment Type
        IEquipmentType EquipmentType { get; set; }

        // Name
        string Name { get; set; }
    }
}
