using System.Windows;
using System.Windows.Controls;
using VALTEMEX.WPF.Core.ViewModels;

namespace DocGenerator.ReportPreview
{
    /// <summary>
    /// The report shown in the print preview window.
    /// </summary>
    public class CrystalReportViewModel : BaseViewModel
    {
        private object _reportObject;

        public object ReportObject
        {
            get { return _reportObject; }
            set
            {
                _reportObject = value;
                RaisePropertyChanged(() => ReportObject);
            }
        }
    }

    /// <summary>
    /// The print preview window: it shows its view model's report.
    /// </summary>
    public class CrystalReportPreviewWindow : Window
    {
        public CrystalReportPreviewWindow()
        {
            Title = "Print preview";
            Width = 900;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var presenter = new ContentPresenter();
            presenter.SetBinding(ContentPresenter.ContentProperty, "ReportObject");
            Content = presenter;
        }
    }
}
