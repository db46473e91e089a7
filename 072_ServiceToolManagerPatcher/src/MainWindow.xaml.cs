using System.Windows;

namespace ServiceToolManagerPatcherWPF
{
    /// <summary>
    /// The patcher's window: shows the PatcherViewModel that App.OnStartup sets as its DataContext.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
