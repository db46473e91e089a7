using System.Windows;
using TechnicianDashboardDiagnosticTool.ViewModel;

namespace TechnicianDashboardDiagnosticTool
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow { DataContext = new DiagnosticsViewModel() }.Show();
        }
    }
}
