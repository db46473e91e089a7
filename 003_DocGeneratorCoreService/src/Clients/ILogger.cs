namespace DocGenerator.Core.Service.Clients
{
    /// <summary>
    /// Writes the DocGenerator's error messages to its log.
    /// </summary>
    public interface ILogger
    {
        void LogError(string message);
    }
}
