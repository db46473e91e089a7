/*
 * Plain value types: a translation entry linking a report code and language to a file name, and
 * title-plus-XAML pairs for two kinds of UI pages.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.Configuration
{
    /// <summary>
    /// As a struct, its default value has all three strings null.
    /// </summary>
    public struct ReportTranslation
    {
        public string ReportCode { get; set; }
        public string Language { get; set; }
        public string FileName { get; set; }
    }

    public struct DeviceServiceDetailUIPage
    {
        public string Title { get; set; }
        public string XamlMarkup { get; set; }
    }

    public struct ReportMasterDetailUIPage
    {
        public string Title { get; set; }
        public string XamlMarkup { get; set; }
    }
}
