namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Picks a token algorithm by name or creates a specific SHA variant.
    /// </summary>
    public interface IValidationTokenAlgorithmFactory
    {
        /// <summary>
        /// Creates a validation token algorithm.
        /// </summary>
        /// <param name="name">The name of the validation token algorithm.</param>
        IValidationTokenAlgorithm CreateAlgorithm(string name);

        /// <summary>
        /// Creates a validation token algorithm that is based on the SHA-1 encryption.
        /// </summary>
        IValidationTokenAlgorithm CreateSHA1();

        /// <summary>
        /// Creates a validation token algorithm that is based on the SHA-256 encryption.
        /// </summary>
        IValidationTokenAlgorithm CreateSHA256();
    }
}
