/*
 * Names an equipment class and links it to the equipment type it belongs to; Validate accepts any
 * instance, even one with both left null.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class EquipmentClass : EntityBase<IEquipmentClass>, IEquipmentClass
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public IEquipmentType EquipmentType { get; set; }
        public string Name { get; set; }
    }
}
