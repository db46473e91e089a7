using System;
using System.ServiceModel;

using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents the interface of the Validation Token Service.
    /// </summary>
    [ServiceContract]
    public interface IValidationTokenService
    {
        /// <summary>
        /// Retrieves the point in time of which the token takes place.
        /// </summary>
        /// <param name="token">The validation token of the request.</param>
        /// <returns>The point in time of which the validation token takes place.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]

        DateTime CheckTokenValidTime(string token);

        /// <summary>
        /// Extends the validation token.
        /// </summary>
        /// <param name="token">The validation token of the request.</param>
        /// <returns>The point in time of which the validation token takes place.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        DateTime ExtendToken(string token);

        /// <summary>
        /// Revokes the validation token.
        /// </summary>
        /// <param name="token">The validation token of the request.</param>
        [OperationContract]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        void RevokeToken(string token);
        
        /// <summary>
        /// Validates the specific token.
        /// </summary>
        /// <param name="token">The validation token of the request.</param>
        /// <returns>A value indicating the result of validating the specified validation token.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidTokenFault))]
        [FaultContract(typeof(DuplicateValidationTokenFoundFault))]
        [FaultContract(typeof(ValidationTokenNotFoundFault))]
        TokenValidationResult Validate(string token);
    }
}
