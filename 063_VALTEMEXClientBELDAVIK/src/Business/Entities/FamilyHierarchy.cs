/*
 * A named node pointing at a Parent of the same type, forming a chain that ends where Parent is
 * null. Validate always succeeds and does not check for cycles.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class FamilyHierarchy : EntityBase<IFamilyHierarchy>, IFamilyHierarchy
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid = true};
        }

        public string Name { get; set; }

        public IFamilyHierarchy Parent { get; set; }
    }
}
