using System.Windows;

namespace DocGenerator.UI
{
    /// <summary>
    /// The wizard's window; App.OnStartup sets a MainViewModel as its DataContext.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
