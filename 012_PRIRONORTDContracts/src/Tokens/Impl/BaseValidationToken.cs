using System;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// A validation token: its value, under a name and namespace (those of the message header that carries it).
    /// Tokens compare by value, ordinally.
    /// </summary>
    public class BaseValidationToken : IValidationToken
    {
        /// <summary>
        /// The well-known name of the validation token.
        /// </summary>
        public const string DefaultName = "ValidationToken";

        /// <summary>
        /// The namespace where the well-known name is defined.
        /// </summary>
        public const string DefaultNamespace = "http://www.vendor.example/td/contracts/tokens";

        public BaseValidationToken(string value)
            : this(value, DefaultName, DefaultNamespace)
        {
        }

        public BaseValidationToken(string value, string name, string ns)
        {
            Value = value;
            Name = string.IsNullOrEmpty(name) ? DefaultName : name;
            Namespace = ns ?? DefaultNamespace;
        }

        public string Name { get; }

        public string Namespace { get; }

        public string Value { get; }

        public int CompareTo(IValidationToken other) => string.CompareOrdinal(Value, other?.Value);

        public int CompareTo(string other) => string.CompareOrdinal(Value, other);

        public override string ToString() => Value;
    }
}
