/*
 * Shows MainWindow bound to a PatcherViewModel, which gets the first command-line argument as its
 * connection string, or null when there are no arguments.
 */
using System.Linq;
using System.Windows;
using ServiceToolManagerPatcherWPF;

namespace ServiceToolManagerPatcher
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var mainWindow = new MainWindow();
            mainWindow.DataContext = new PatcherViewModel(e.Args.Any() ? e.Args[0] : null);
            mainWindow.Show();
        }
    }
}
