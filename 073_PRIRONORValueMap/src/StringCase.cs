namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// How strings are written and matched by the maps and converters of this library.
    /// </summary>
    public enum StringCase
    {
        /// <summary>Written as given, matched with exact case.</summary>
        None = 0,

        /// <summary>Same as <see cref="None"/>: written as given, matched with exact case.</summary>
        Exact = None,

        /// <summary>Written as given, matched ignoring case (ordinal).</summary>
        Insensitive = 1,

        /// <summary>Same as <see cref="Insensitive"/>.</summary>
        IgnoreCase = Insensitive,

        /// <summary>Written as given, matched ignoring case with the invariant culture's rules.</summary>
        Invariant = 2,

        /// <summary>Written in upper case, matched ignoring case.</summary>
        Upper = 3,

        /// <summary>Same as <see cref="Insensitive"/>: written as given, any case is accepted when matching.</summary>
        InsensitiveFormat = Insensitive,
    }
}
