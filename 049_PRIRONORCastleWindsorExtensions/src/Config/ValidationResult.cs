namespace PRIRONOR.CastleWindsor.Extensions.Config
{
    /// <summary>
    /// What an <see cref="ISettingsValidator{TSettings}"/> found: valid, or the error that makes the settings invalid.
    /// </summary>
    public sealed class ValidationResult
    {
        public static readonly ValidationResult Valid = new ValidationResult(true, null);

        private ValidationResult(bool isValid, string error)
        {
            IsValid = isValid;
            Error = error;
        }

        public bool IsValid { get; }

        public string Error { get; }

        public static ValidationResult Invalid(string error) => new ValidationResult(false, error);
    }
}
