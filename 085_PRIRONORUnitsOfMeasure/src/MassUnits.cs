/*
 * Defines eight fixed mass units and finds one by text. Each unit carries a symbol, a name and a
 * size on a scale where the kilogram is 1 (a gram is 0.001, a ton 1000). All lists the units from
 * smallest to largest, and TryFind searches them in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.UnitsOfMeasure
{
    /// <summary>
    /// The mass units a device can weigh in, found by symbol or name without regard to case.
    /// </summary>
    public static class MassUnits
    {
        public static readonly MassUnit Microgram = new MassUnit("µg", "Microgram", 0.000000001m);
        public static readonly MassUnit Milligram = new MassUnit("mg", "Milligram", 0.000001m);
        public static readonly MassUnit Carat = new MassUnit("ct", "Carat", 0.0002m);
        public static readonly MassUnit Gram = new MassUnit("g", "Gram", 0.001m);
        public static readonly MassUnit Ounce = new MassUnit("oz", "Ounce", 0.028349523125m);
        public static readonly MassUnit Pound = new MassUnit("lb", "Pound", 0.45359237m);
        public static readonly MassUnit Kilogram = new MassUnit("kg", "Kilogram", 1m);
        public static readonly MassUnit Ton = new MassUnit("t", "Ton", 1000m);

        public static IReadOnlyList<MassUnit> All { get; } = new[] { Microgram, Milligram, Carat, Gram, Ounce, Pound, Kilogram, Ton };

        public static bool TryFind(string symbolOrName, out MassUnit unit)
        {
            // Trimming comes first, so null, an empty text and plain whitespace all give a null
            // unit and false. Otherwise " kg" and "KILOGRAM" both find Kilogram, because symbol
            // and name are compared by ordinal rules that ignore case.
            var text = symbolOrName?.Trim();
            unit = string.IsNullOrEmpty(text)
                ? null
                : All.FirstOrDefault(x => string.Equals(x.Symbol, text, StringComparison.OrdinalIgnoreCase)
                                          || string.Equals(x.Name, text, StringComparison.OrdinalIgnoreCase));
            return unit != null;
        }
    }
}
