/*
 * Holds the report document for the preview window. Setting ReportObject goes through MVVM Light's
 * Set, which raises PropertyChanged only when the value actually changes.
 */
using CrystalDecisions.CrystalReports.Engine;
using GalaSoft.MvvmLight;

namespace BELDAVIK.WPF.CrystalReportsViewer
{
    /// <summary>The report shown by CrystalReportViewerView.</summary>
    public class CrystalReportViewerViewModel : ViewModelBase
    {
        private ReportDocument reportObject;

        public ReportDocument ReportObject
        {
            get { return reportObject; }
            set { Set(ref reportObject, value); }
        }
    }
}
