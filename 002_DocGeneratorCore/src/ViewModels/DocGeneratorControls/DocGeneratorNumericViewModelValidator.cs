/*
 * Validates numeric controls: the value is required when Required is set, must be strictly above
 * MinValue and at most MaxValue, and IsValidOperation must hold. Bounds set to decimal.MinValue or
 * decimal.MaxValue count as unset.
 */
using FluentValidation;
using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorNumericViewModelValidator : DocGeneratorControlValidator<DocGeneratorNumericViewModel>
    {
        public DocGeneratorNumericViewModelValidator() : base()
        {

            RuleFor(x => x.Value).NotNull().WithMessage("{0}", x => x.RequiredFieldMessage).When(x => x.Required);
            // The minimum is exclusive: with MinValue 0, a value of 0 fails while 0.01 passes; the
            // maximum below is inclusive.
            RuleFor(x => x.Value).Must((model, value) => model.Value.Value > model.MinValue.Value)
                 .WithMessage("{0}", x => x.ValueGreaterThanMinMessage)
                 .When(x => x.MinValue.HasValue && x.MinValue.Value != decimal.MinValue && x.Value.HasValue);
            RuleFor(x => x.Value).Must((model, value) => model.Value.Value <= model.MaxValue.Value)
                 .WithMessage("{0}", x => x.ValueLessEqualThanMaxMessage)
                 .When(x => x.MaxValue.HasValue && x.MaxValue.Value != decimal.MaxValue && x.Value.HasValue);
            RuleFor(x => x.Value).Must((model, value) => model.IsValidOperation)
                 .WithMessage("{0}", x => x.InvalidMathOperation);
        }
    }
}
