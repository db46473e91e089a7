/*
 * Contract for the client side of the DSMUpdateAgent service: four operations that each return the
 * integer result reported by the service, plus a check for whether the service exists.
 */
using System.Threading.Tasks;

namespace DSMUpdateAgent.Client
{
    public interface IDSMUpdateClientAdapter
    {
        Task<int> DeployPatchAsync(string pathToZipFile, string dsmPath, string batchFile, string testFile);

        Task<int> DeployServiceToolPatchAsync(string pathToZipFile, string appName, string appLaunchPath, string applicationDirectory, string batchFile, string testFile);

        /// <summary>
        /// installArguments defaults to an empty string, so callers may omit it.
        /// </summary>
        Task<int> DeployServiceToolAsync(string dsmPath, string appName, string appLaunchPath,
            string applicationDirectory,
            string installPath, string installArguments = "");

        Task<int> RemoveServiceToolAsync(string dsmPath, string appName, string appLaunchPath,
            string applicationDirectory);

        bool IsServiceInstalled();
    }
}
