using FluentValidation;

namespace DocGenerator.Core.ViewModels.Templates
{
    /// <summary>
    /// Base class for VIewmodels' Validators
    /// </summary>
    /// <typeparam name="T">Type that extends BaseViewModel inherits</typeparam>
    public abstract class DocGeneratorControlValidator<T> : AbstractValidator<T> where T : DocGeneratorControlViewModel
    {
        /// <summary>
        /// Initialize base controls' validation rules
        /// </summary>
        public DocGeneratorControlValidator()
        {
            // Applies only when IsFocusRequired. It fails until ChangeFocusStatus has set
            // WasFocused, and it reads WasFocused from the view model.
            this.RuleFor(x => x.WasFocused).Must((vm, val) => vm.WasFocused)
                .When(x => x.IsFocusRequired).WithMessage("{0}", x => x.FocusRequiredFieldMessage);
        }
    }
}
