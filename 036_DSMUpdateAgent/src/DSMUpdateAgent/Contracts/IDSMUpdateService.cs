/*
 * Declares asynchronous service operations for deploying patches, deploying and removing service
 * tools, deploying service-tool patches, and reading a version string. Each action returns an
 * integer result.
 */
using System.Threading.Tasks;


namespace DSMUpdateAgent.Contracts
{
    public interface IDSMUpdateService
    {
        // Patch Actions
        Task<int> DeployPatchAsync(PatchDefinition patch);
        
        // Service Tool Actions
        Task<int> DeployServiceToolAsync(ServiceToolDefinition tool);
        Task<int> RemoveServiceToolAsync(ServiceToolDefinition tool);
        
        // Service Tool Patch Actions
        Task<int> DeployServiceToolPatchAsync(PatchDefinition patch);

        //Service
        Task<string> GetVersionAsync();
    }
    
}
