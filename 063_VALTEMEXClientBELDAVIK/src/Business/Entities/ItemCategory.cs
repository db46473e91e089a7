/*
 * Item category with a code, a description and an IsPostPaid flag that defaults to false; Validate
 * reports every instance as valid without inspecting it.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ItemCategory : EntityBase<IItemCategory>, IItemCategory
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsPostPaid { get; set; }
    }
}
