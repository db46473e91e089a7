namespace Printly.Client.Internals
{
    /// <summary>
    /// Messages of the Printly client.
    /// </summary>
    internal static class Errors
    {
        internal const string ErrorStartingProcess = "The Printly process could not be started.";

        /// <summary>
        /// {0}: the error kind, {1}: the exit code.
        /// </summary>
        internal const string ErrorExecutingPrintly = "Printly failed: {0} (exit code {1}).";
    }
}
