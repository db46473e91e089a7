using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration
{
    /// <summary>
    /// The printout definition folders of each package type, and the folder of one package.
    /// </summary>
    public interface IStiPathsProvider
    {
        string StiPrintoutDefintionFolder { get; }
        string DocGenPrintoutDefintionFolder { get; }
        string EasyGenPrintoutDefintionFolder { get; }
        string CommonPrintoutDefintionFolder { get; }

        string GetPackageFolder(string packageName, string packageVersion, ServiceDocument serviceDocument);
    }
}
