/*
 * Value record describing a service tool's paths, installer file, DsmPath and named arguments.
 */
namespace DSMUpdateAgent.Contracts
{
    public readonly record struct ServiceToolDefinition(string AppName, string AppLaunchPath,  string ApplicationDirectory, string InstallerFilePath, string DsmPath, System.Collections.Generic.Dictionary<string, string> Args);
}
