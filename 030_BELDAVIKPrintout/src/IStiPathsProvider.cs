/*
 * Supplies the printout definition folder and folders for named, versioned packages.
 */
namespace BELDAVIK.Printout
{
    public interface IStiPathsProvider
    {
        string StiPrintoutDefintionFolder { get; }
        string GetPackageFolder(string packageName, string packageVersion);
    }
}
