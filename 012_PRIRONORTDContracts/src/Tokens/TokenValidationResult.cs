namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Describes the result of a token validation operation.
    /// </summary>
    public enum TokenValidationResult
    {
        /// <summary>
        /// Indicates that there are empty or missing values in the token.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Indicates that the token is valid.
        /// </summary>
        Valid = 1,

        /// <summary>
        /// Indicates that the token is about to expire, but it still valid.
        /// </summary>
        Expiring = 2,

        /// <summary>
        /// Indicates that the token is expired and thus invalid.
        /// </summary>
        Expired = 3,

        /// <summary>
        /// Indicates that the token is invalid, possibly due to an incorrect value or an integrity check failure.
        /// </summary>
        Invalid = 4,

        /// <summary>
        /// Indacates that the token is valid, but explicitly revoked.
        /// </summary>
        Revoked = 5,

        // The same results under the names the services use.

        /// <summary>Same as <see cref="Valid"/>.</summary>
        Ok = Valid,

        /// <summary>Same as <see cref="Expiring"/>: about to expire, but still valid (the lists name it beside <see cref="Ok"/>).</summary>
        Found = Expiring,

        /// <summary>Same as <see cref="Valid"/>.</summary>
        IsValid = Valid,

        /// <summary>Same as <see cref="Valid"/>.</summary>
        ValidTokenFresh = Valid,

        /// <summary>Same as <see cref="Valid"/>.</summary>
        AsymmetricTokenValidationSuccess = Valid,

        /// <summary>Same as <see cref="Expiring"/>: about to expire, but still valid.</summary>
        Warn = Expiring,

        /// <summary>Same as <see cref="Expiring"/>: about to expire, but still valid.</summary>
        WasRenewed = Expiring,

        /// <summary>Same as <see cref="Expiring"/>: about to expire, but still valid.</summary>
        SecondTokenWithinValidTime = Expiring,

        /// <summary>Same as <see cref="Expired"/>.</summary>
        ValidTokenExpired = Expired,

        /// <summary>Same as <see cref="Revoked"/>.</summary>
        Invalidated = Revoked,
    }
}
