using System.Windows;

namespace BELDAVIK.WPF.CrystalReportsViewer
{
    /// <summary>Preview window of a report (the DataContext is a CrystalReportViewerViewModel).</summary>
    public partial class CrystalReportViewerView : Window
    {
        public CrystalReportViewerView()
        {
            InitializeComponent();
        }
    }
}
