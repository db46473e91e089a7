namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Represents creation and management of extended passports used for E2E trace.
    /// </summary>
    public interface IExtendedPassport
    {
        /// <summary>
        /// Gets the string representation of the extended passport.
        /// </summary>
        string HeaderString { get; }
    }
}
