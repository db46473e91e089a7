namespace Printly.Client
{
    /// <summary>
    /// Runs the Printly executable for printout requests.
    /// </summary>
    public interface IPrintlyClient
    {
        /// <summary>
        /// The command line Printly would be started with for the request.
        /// </summary>
        string PreviewArguments(GeneratePrintlyPrintoutRequest request);

        void GeneratePrintout(GeneratePrintlyPrintoutRequest request);
    }
}
