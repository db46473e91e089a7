/*
 * Validator that checks a string's length against inclusive minimum and maximum bounds.
 */
namespace BELDAVIK.WPF.Core.Prop.Validators
{
    public class StringLengthValidator : IValidator<string>
    {
        public StringLengthValidator(string errorMessage, int minLength, int maxLength, bool cutoff)
        {
            _errorMessage = errorMessage;
            _minLength = minLength;
            _maxLength = maxLength;
            ValidationCutOff = cutoff;
        }

        public bool ValidationCutOff { get; private set; }

        public string Validate(string value)
        {
            // Null passes here, so rejecting a missing value is left to a separate check such as
            // StringNullValidator.
            if (value == null) return null;
            // With bounds 2 to 5, "a" and "abcdef" fail while "ab" and "abcde" pass.
            return value.Length < _minLength || value.Length > _maxLength
                ? _errorMessage
                : null;
        }

        private readonly string _errorMessage;
        private readonly int _minLength;
        private readonly int _maxLength;
    }
}
