/*
 * Requires both a shipping method and a ship-to option to be selected; a null selection fails
 * NotEmpty.
 */
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    public class SparePartOrderFormViewModelValidator : AbstractValidator<SparePartOrderFormViewModel>
    {
        public SparePartOrderFormViewModelValidator()
        {
            RuleFor(x => x.ShippingMethod).NotEmpty();
            RuleFor(x => x.ShipParts).NotEmpty();
        }
    }
}
