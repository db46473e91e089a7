/*
 * Validates a DimensionViewModel so that Length, Height and Width are each set and strictly
 * positive, with a separate message for each dimension that fails.
 */
using FluentValidation;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DimensionGreaterThanZeroValidation : AbstractValidator<DimensionViewModel>
    {
        public DimensionGreaterThanZeroValidation()
        {
            // The values are nullable, so an empty field fails too: null > 0 is false, as are 0
            // and -1.5.
            RuleFor(x => x.Length)
                .Must(y => y > 0)
                .WithMessage("Length must be greater than zero");
            
            RuleFor(x => x.Height)
                .Must(y => y > 0)
                .WithMessage("Height must be greater than zero");
            
            RuleFor(x => x.Width)
                .Must(y => y > 0)
                .WithMessage("Width must be greater than zero");
        }
    }
}
