using BELDAVIK.WPF.Navigation;

namespace DSMServiceDocuments.View
{
    /// <summary>
    /// Navigation entries for the service document windows. No window of these is in the tree: each opens
    /// the templated window, which shows the view model through the data template its resources hold for it.
    /// </summary>
    public class ServiceDocumentsViewList : ViewList
    {
        public static ViewList ServiceDocumentWizard => TemplatedView;

        public static ViewList DocGeneratorPrintPreviewView => TemplatedView;

        public static ViewList MultiDocumentGenerationWizard => TemplatedView;

        public static ViewList ReportCreationSuccessful => TemplatedView;

        public static ViewList PrintLabels => TemplatedView;
    }
}
