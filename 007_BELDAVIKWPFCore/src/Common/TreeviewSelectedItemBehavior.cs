/*
 * Makes a TreeView's read-only SelectedItem bindable through a dependency property on the
 * behavior. The tree's SelectedItemChanged event copies the new selection into SelectedItem. When
 * SelectedItem is set from outside, the selection is pushed into the tree only if the value is a
 * TreeViewItem. A plain data item set from a binding is stored but does not change what the tree
 * shows as selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BELDAVIK.WPF.Core.Common
{
    /// <summary>
    /// Usefull behaviour for treeview SelectedItem 
    /// </summary>
    public class TreeviewSelectedItemBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(TreeviewSelectedItemBehavior), new UIPropertyMetadata(null, OnSelectedItemChanged));

        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Values taken from the tree's own event flow through here too. Setting IsSelected on
            // an item that is already selected changes nothing.
            var treeViewItem = e.NewValue as TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.SetValue(TreeViewItem.IsSelectedProperty, true);
            }
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            // The handler is added per behavior instance, so each attached tree updates only its
            // own behavior.
            this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // This guards against the behavior detaching after AssociatedObject has already been
            // cleared.
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            }
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = e.NewValue;
        }
    }

}
