/*
 * Holds one page read from a UI template's report master-detail section: its title and XAML markup
 * text.
 */
namespace DSMServiceDocuments.Configuration
{
    public struct ReportMasterDetailUIPage
    {
        public string Title { get; set; }
        public string XamlMarkup { get; set; }
    }
}
