using System.ComponentModel;

namespace DSMServiceDocuments.ViewModel
{
    /// <summary>
    /// The print labels dialog of the MyWork tab (ServiceDocumentsViewList.PrintLabels): opened for the
    /// signed-in user with the number of labels to print.
    /// </summary>
    public class PrintLabelsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PrintLabelsViewModel(string userName, int numberOfLabels)
        {
            UserName = userName;
            NumberOfLabels = numberOfLabels;
        }

        public string UserName { get; }

        public int NumberOfLabels { get; set; }
    }
}
