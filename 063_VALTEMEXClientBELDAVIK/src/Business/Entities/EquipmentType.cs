/*
 * Equipment type identified only by its Name and internal to this assembly; Validate accepts every
 * instance, including one with a null name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class EquipmentType : EntityBase<IEquipmentType>, IEquipmentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Name { get; set; }
    }
}
