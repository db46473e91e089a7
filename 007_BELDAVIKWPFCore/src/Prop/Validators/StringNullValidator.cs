/*
 * Validator that returns its error for null or empty strings and accepts any other string,
 * including whitespace only.
 */
namespace BELDAVIK.WPF.Core.Prop.Validators
{
    public class StringNullValidator : IValidator<string>
    {
        public StringNullValidator(string error, bool cutoff)
        {
            _error = error;
            ValidationCutOff = cutoff;
        }

        public bool ValidationCutOff { get; private set; }

        public string Validate(string value)
        {
            return string.IsNullOrEmpty(value)
                ? _error
                : null;
        }

        private readonly string _error;
    }
}
