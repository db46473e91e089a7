/*
 * Immutable value holding a patch's zip file, application paths, test file, batch file and
 * string-keyed batch context.
 */
namespace DSMUpdateAgent.Contracts
{
    /// <summary>
    /// The readonly struct fixes the dictionary reference, but callers can still change its
    /// entries.
    /// </summary>
    public readonly record struct PatchDefinition(
        string PathToZipFile, 
        string AppName, 
        string AppLaunchPath,
        string ApplicationDirectory,
        string TestFile, 
        string DsmPath, 
        string BatchFile,
        System.Collections.Generic.Dictionary<string, string> BatchContext);
}
