/*
 * Code-behind for a user control that re-lays-out its Accordion whenever rootNode changes size, so
 * the accordion follows the resized container.
 */
using System.Windows;
using System.Windows.Controls;
using DSMApplication.ViewModel;
using DSMUtilities;

namespace DSMApplication.View.MyWorkTab
{
    /// <summary>
    /// Interaction logic for MyWorkTab.xaml
    /// </summary>
    public partial class MyWorkTab : UserControl
    {
        public MyWorkTab()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Subscribed on Loaded, so the handler is attached once the control is in the visual
            // tree; a repeated Loaded adds another handler.
            rootNode.SizeChanged += RootNodeOnSizeChanged;
        }

        private void RootNodeOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // Measuring against a zero Size and then calling UpdateLayout forces a synchronous
            // layout pass.
            Accordion.Measure(new Size());
            Accordion.UpdateLayout();
        }
    }
}
