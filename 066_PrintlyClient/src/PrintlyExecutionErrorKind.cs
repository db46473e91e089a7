namespace Printly.Client
{
    /// <summary>
    /// What a non-zero exit code of Printly means. A code with no value here is Unrecognized.
    /// </summary>
    public enum PrintlyExecutionErrorKind
    {
        Unrecognized = 0,
        InvalidArguments = 1,
        DefinitionNotFound = 2,
        InputDataError = 3,
        TechnicianSettingsError = 4,
        GenerationError = 5,
        OutputError = 6,
    }
}
