/*
 * Checks that the wrapper's automatic weighing config is present, passes that config's own rule
 * set, and reports its IsValid flag as true.
 */
using FluentValidation;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class AWIConfigWrapperViewModelValidator : AbstractValidator<AWIConfigWrapperViewModel>
    {
        public AWIConfigWrapperViewModelValidator()
        {
            RuleFor(d => d.AutomaticWeighingConfigViewModel).NotNull().SetValidator(new AutomaticWeighingConfigViewModelValidator()).Must(d => d.IsValid);
        }
    }
}
