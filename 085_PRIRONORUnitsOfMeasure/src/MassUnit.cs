using System;

namespace PRIRONOR.UnitsOfMeasure
{
    /// <summary>
    /// A unit of mass: its symbol as written on a device (e.g. "kg"), its name, and how many
    /// kilograms one unit is.
    /// </summary>
    public sealed class MassUnit : IEquatable<MassUnit>
    {
        public MassUnit(string symbol, string name, decimal kilograms)
        {
            Symbol = symbol ?? throw new ArgumentNullException(nameof(symbol));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Kilograms = kilograms;
        }

        public string Symbol { get; }

        public string Name { get; }

        public decimal Kilograms { get; }

        public bool Equals(MassUnit other) => other != null && string.Equals(Symbol, other.Symbol, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as MassUnit);

        public override int GetHashCode() => Symbol.GetHashCode();

        public override string ToString() => Symbol;
    }
}
