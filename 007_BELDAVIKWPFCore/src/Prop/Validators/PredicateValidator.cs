/*
 * Wraps any predicate as a validator: values for which the predicate returns true are valid, and
 * all others yield the configured message.
 */
using System;

namespace BELDAVIK.WPF.Core.Prop.Validators
{
    public class PredicateValidator<T> : IValidator<T>
    {
        public PredicateValidator(Predicate<T> validatePredicate, string errorMessage, bool cutoff)
        {
            if (validatePredicate == null) throw new ArgumentNullException("validatePredicate");
            // The message must be non-empty because ViewModelProperty reads a null or empty result
            // from Validate as success, so an empty message would hide failures.
            if (string.IsNullOrEmpty(errorMessage)) throw new ArgumentNullException("errorMessage");
            _validatePredicate = validatePredicate;
            _errorMessage = errorMessage;
            ValidationCutOff = cutoff;
        }

        public bool ValidationCutOff { get; private set; }

        public string Validate(T value)
        {
            return _validatePredicate(value) ? null : _errorMessage;
        }

        private readonly Predicate<T> _validatePredicate;
        private readonly string _errorMessage;
    }
}
