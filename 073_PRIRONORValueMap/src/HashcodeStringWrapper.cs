using System;

namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// A string whose equality and hash code follow a <see cref="StringCase"/>, so it can be used in sets,
    /// Distinct, Contains and Except with that rule.
    /// </summary>
    public sealed class HashcodeStringWrapper : IEquatable<HashcodeStringWrapper>
    {
        private readonly StringComparer _comparer;

        public HashcodeStringWrapper(string value, StringCase stringCase)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
            _comparer = stringCase.GetComparer();
        }

        public string Value { get; }

        public bool Equals(HashcodeStringWrapper other) =>
            !ReferenceEquals(other, null) && _comparer.Equals(Value, other.Value);

        public override bool Equals(object obj) => Equals(obj as HashcodeStringWrapper);

        public override int GetHashCode() => _comparer.GetHashCode(Value);

        public override string ToString() => Value;
    }
}
