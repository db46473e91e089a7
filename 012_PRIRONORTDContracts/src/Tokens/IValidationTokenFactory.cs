namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents a factory for creating validation tokens.
    /// </summary>
    public interface IValidationTokenFactory
    {
        /// <summary>
        /// Creates a new validation token.
        /// </summary>
        /// <param name="value">The value of the validation token.</param>
        /// <returns>A validation token with a well-known name and namespace.</returns>
        IValidationToken CreateToken(string value);

        /// <summary>
        /// Creates a new validation token.
        /// </summary>
        /// <param name="value">The value of the validation token.</param>
        /// <param name="name">The name of the validation token.</param>
        /// <param name="ns">The namespace where the name is defined.</param>
        /// <returns></returns>
        IValidationToken CreateToken(string value, string name, string ns);
    }
}
