/*
 * Code-behind for the file viewer tab that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace DSMApplication.View
{

    /// <summary>
    /// Interaction logic for FileViewerTabView.xaml
    /// </summary>
    public partial class FileViewerTabView : UserControl
    {
        public FileViewerTabView()
        {
            InitializeComponent();
        }
    }
}
