using System.Collections.Generic;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represetns a facade for validating the integrity and expiration of a validation token.
    /// </summary>
    public interface IValidationTokenFacade
    {
        /// <summary>
        /// Checks that the integrity of the specified subject and validation token are intact
        /// and validates its expiration time.
        /// </summary>
        /// <param name="subject">The token subject for which a validation token was issued.</param>
        /// <param name="tokenData">The validation token data to validate.</param>
        /// <returns>A value indicating the result of validating the validation token.</returns>
        TokenValidationResult Validate(string subject, string tokenData);

        /// <summary>
        /// Validates the current execution context and searches for an existing validation token
        /// used to validate the integrity and expiration time using the specified subject as a search parameter.
        /// </summary>
        /// <param name="subject">The token subject for which a validation token was issued.</param>
        /// <returns>A value indicating the result of validating the validation token.</returns>
        TokenValidationResult Validate(string subject);

        /// <summary>
        /// Searches the current execution context for an existing validation token
        /// and any validation token configuration values.
        /// </summary>
        /// <returns>A value indicating the result of validating the validation token.</returns>
        TokenValidationResult Validate();

        /// <summary>
        /// Validates that the specified validation result is within a list of validation results
        /// that are treated as valid.
        /// </summary>
        /// <param name="acceptableResults">The validation results that are to be treated as a valid result.</param>
        /// <returns><c>true</c> if the specified validation result is treated as a valid validation result; otherwise <c>false</c>.</returns>
        bool IsValid(IEnumerable<TokenValidationResult> acceptableResults);
    }
}
