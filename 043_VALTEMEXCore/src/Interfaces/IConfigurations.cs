namespace VALTEMEX.Core
{
    /// <summary>
    /// Where and how much a program logs: the log file, the level name (ERROR, ...) and the file size in kilobytes.
    /// </summary>
    public interface ILoggerConfiguration
    {
        string File { get; }
        string Level { get; }
        int FileSizeKb { get; }
    }

    /// <summary>
    /// The address of the document repository and the account to reach it with.
    /// </summary>
    public interface IDocumentRepositoryConfiguration
    {
        string DocumentRepositoryURL { get; }
        string UserName { get; }
        string Password { get; }
    }
}
