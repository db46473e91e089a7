using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace DSMServiceDocuments.Behaviors
{
    public class ScrollViewerScrollOnWheelBehavior : Behavior<ScrollViewer>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // The preview event reaches the scroll viewer before its children and its own wheel
            // handling, so nested controls do not stop the scrolling.
            AssociatedObject.AddHandler(UIElement.PreviewMouseWheelEvent, new MouseWheelEventHandler(AssociatedObjectOnMouseWheel), true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.RemoveHandler(UIElement.PreviewMouseWheelEvent, new MouseWheelEventHandler(AssociatedObjectOnMouseWheel));
        }

        private void AssociatedObjectOnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The raw Delta is used as the pixel offset. One notch, with Delta 120, scrolls 120
            // units, and a positive delta scrolls up.
            AssociatedObject.ScrollToVerticalOffset(AssociatedObject.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
