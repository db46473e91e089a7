namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// The state of one document in the multi-document generation. The order counts:
    /// DocumentGenerationViewModel keeps the higher of two states after printing, so a print
    /// failure outranks any generation result and Pending ranks below them.
    /// </summary>
    public enum GenerationStatus
    {
        NotStarted,
        Pending,
        Passed,
        PassedWithWarnings,
        Failed,
        PrintFailed
    }
}
