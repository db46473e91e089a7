// Stand-in for the WPF Toolkit's Accordion: a list of headed items, one of them (SelectedIndex) expanded.
namespace System.Windows.Controls
{
    /// <summary>
    /// This stub derives from Selector and keeps exactly one item expanded; the toolkit's Accordion
    /// derives from ItemsControl and has a SelectionMode that can allow none or several.
    /// </summary>
    public class Accordion : System.Windows.Controls.Primitives.Selector
    {
        protected override DependencyObject GetContainerForItemOverride() => new AccordionItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is AccordionItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            for (var i = 0; i < Items.Count; i++)
                if (ItemContainerGenerator.ContainerFromIndex(i) is AccordionItem item)
                    item.IsSelected = i == SelectedIndex;
        }
    }

    public class AccordionItem : HeaderedContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(AccordionItem), new PropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        // A click on the item selects it in its accordion.
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (ItemsControl.ItemsControlFromItemContainer(this) is Accordion accordion)
                accordion.SelectedIndex = accordion.ItemContainerGenerator.IndexFromContainer(this);
        }
    }
}
