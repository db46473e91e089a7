using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents a validation token.
    /// </summary>
    public interface IValidationToken : IComparable<IValidationToken>, IComparable<string>
    {
        /// <summary>
        /// Gets the name of the validation token.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the namespace where the validation token name is defined.
        /// </summary>
        string Namespace { get; }

        /// <summary>
        /// Gets the value of the validation token.
        /// </summary>
        string Value { get; }
    }
}
