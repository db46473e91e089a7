namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    /// <summary>
    /// The files of a document's definition, as full paths.
    /// </summary>
    public interface IPrintoutConfigInfo
    {
        string InputSchema { get; }

        string DocumentTemplate { get; }

        string InputTransform { get; }

        string GetDefaultLanguageTranslationFilePath();
    }
}
