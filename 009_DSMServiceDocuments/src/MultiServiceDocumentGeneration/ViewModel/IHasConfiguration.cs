using DSMServiceDocuments.DocumentGeneration;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// A wizard screen on which the generation settings are chosen; the wizard collects them when the
    /// screen is left.
    /// </summary>
    internal interface IHasConfiguration
    {
        GenerationConfiguration GetConfiguration();
    }
}
