using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FluentValidation.Results;

namespace BELDAVIK.Core.Validation
{
    /// <summary>
    /// Validate(object) of the untyped validator, which FluentValidation 9 takes only as a validation context.
    /// </summary>
    internal static class ValidatorExtensions
    {
        public static ValidationResult Validate(this IValidator validator, object instance)
        {
            return validator.Validate(new ValidationContext<object>(instance));
        }

        public static Task<ValidationResult> ValidateAsync(this IValidator validator, object instance, CancellationToken cancellation = default(CancellationToken))
        {
            return validator.ValidateAsync(new ValidationContext<object>(instance), cancellation);
        }
    }
}
