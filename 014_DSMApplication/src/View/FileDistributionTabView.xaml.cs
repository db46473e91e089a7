/*
 * Keeps the accordion's layout in step with the view by re-measuring it whenever the root element
 * is resized, with the size handler hooked once the view has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace DSMApplication.View
{

    /// <summary>
    /// Interaction logic for FileDistributionTabView.xaml
    /// </summary>
    public partial class FileDistributionTabView
    {
        public FileDistributionTabView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            rootNode.SizeChanged += RootNodeOnSizeChanged;
        }

        private void RootNodeOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {

            // Measuring against a zero size and then calling UpdateLayout pushes the accordion
            // through a fresh layout pass at the new size.
            Accordion.Measure(new Size());
            Accordion.UpdateLayout();
        }
    }
}
