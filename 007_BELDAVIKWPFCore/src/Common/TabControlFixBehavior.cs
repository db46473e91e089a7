/*
 * Behavior for a TabControl that keeps the selection on a visible tab. When the control loads, it
 * subscribes to IsVisibleChanged on every TabItem present then. When it unloads, it unsubscribes
 * from the items present at that time. Whenever any tab's visibility changes and the selected tab
 * is collapsed, the selection moves to the first visible tab.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BELDAVIK.WPF.Core.Common
{
    /// <summary>
    /// Bug in WPF with Tabs and WPFToolkit Dragging tabs to new windows
    /// http://dev.xceed.com/forums/yaf_postsm38053_TabPanel-Attached-Property-Exception.aspx#post38053
    /// http://stackoverflow.com/questions/17081724/detect-wpf-tabcontrol-item-visibility-changed-without-visibility-property-bindi
    /// </summary>
    public class TabControlFixBehavior : Behavior<TabControl>
    {
        protected override void OnAttached()
        {
            var tabControl = AssociatedObject;

            tabControl.Loaded += (sender, args) =>
            {
                // Cast<TabItem> throws InvalidCastException if the Items collection holds anything
                // other than TabItem objects. Items added after Loaded are not subscribed.
                tabControl.Items.Cast<TabItem>().ToList().ForEach(x =>
                {
                    x.IsVisibleChanged += IsVisibleChanged;
                });
            };

            tabControl.Unloaded += (sender, args) =>
            {
                tabControl.Items.Cast<TabItem>().ToList().ForEach(x =>
                {
                    x.IsVisibleChanged -= IsVisibleChanged;
                });
            };
        }

        /// <summary>
        /// Example: with tabs A, B and C, if B is selected and becomes Collapsed while A is
        /// Visible, SelectedIndex becomes 0. If no tab is Visible, the selection is left alone.
        /// </summary>
        private void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = AssociatedObject;
            var lItems = tabControl.Items.Cast<TabItem>().ToList();
            var firstAvailable = lItems.FirstOrDefault(t => t.Visibility == Visibility.Visible);
            if(firstAvailable != null)
            {
                // SelectedIndex of -1 means no selection, so that case is skipped. A Hidden tab
                // (as opposed to Collapsed) also keeps its selection.
                if(tabControl.SelectedIndex >= 0 && lItems[tabControl.SelectedIndex].Visibility==Visibility.Collapsed)
                {
                    tabControl.SelectedIndex = lItems.IndexOf(firstAvailable);
                }
            }
        }
    }
}
