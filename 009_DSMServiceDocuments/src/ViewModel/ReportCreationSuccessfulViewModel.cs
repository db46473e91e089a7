using System.ComponentModel;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// The dialog shown once a report has been created (ServiceDocumentsViewList.ReportCreationSuccessful):
    /// it names the PDF that was written.
    /// </summary>
    public class ReportCreationSuccessfulViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ReportPDFFilePath { get; set; }
    }
}
