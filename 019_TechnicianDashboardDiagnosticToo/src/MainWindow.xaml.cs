/*
 * Only loads the main window's XAML layout and adds no behavior.
 */
using System.Windows;

namespace TechnicianDashboardDiagnosticTool
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
