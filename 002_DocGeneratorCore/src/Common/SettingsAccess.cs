namespace DocGenerator.Core.Common
{
    /// <summary>
    /// Settings of the DocGenerator: the folder name the tool's files are kept under.
    /// </summary>
    public static class SettingsAccess
    {
        public static string ServiceToolName { get; set; } = "DocGenerator";
    }
}
