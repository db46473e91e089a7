namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents an algorithm that creates a validation token.
    /// </summary>
    public interface IValidationTokenAlgorithm
    {
        /// <summary>
        /// Computes the validation token of the specified subject.
        /// </summary>
        /// <param name="subject">The subject for which to compute a validation token.</param>
        string Compute(string subject);
    }
}
