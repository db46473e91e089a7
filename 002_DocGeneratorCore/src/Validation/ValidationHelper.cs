using System.Linq;
using FluentValidation;
using FluentValidation.Results;

namespace DocGenerator.Core.Validation
{
    /// <summary>
    /// Runs a view model's validator and turns a result into the text the views show.
    /// </summary>
    public static class ValidationHelper
    {
        public static ValidationResult Validate<TValidator, T>(T instance) where TValidator : AbstractValidator<T>, new()
        {
            return new TValidator().Validate(instance);
        }

        /// <summary>
        /// The error messages, one a line; empty when the result is valid.
        /// </summary>
        public static string GetError(ValidationResult result)
        {
            if (result == null || result.IsValid)
                return string.Empty;
            return string.Join("\n", result.Errors.Select(e => e.ErrorMessage));
        }
    }
}
