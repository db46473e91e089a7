/*
 * Holds one page read from a UI template's device-service section: its title and XAML markup text.
 */
namespace DSMServiceDocuments.Configuration
{
    public struct DeviceServiceDetailUIPage
    {
        public string Title { get; set; }
        public string XamlMarkup { get; set; }
    }
}
