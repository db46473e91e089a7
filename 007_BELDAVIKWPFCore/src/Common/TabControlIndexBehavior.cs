/*
 * Behavior that selects the tab at TabIndex each time the bound SwitchTabs value changes. The
 * first SwitchTabs value coerced after the behavior has an AssociatedObject is only recorded as a
 * baseline in SwitchTabsInit, not acted on. After that, the change callback compares each new
 * value with the baseline. If they differ and IsEnabled is true, it sets SelectedIndex to TabIndex
 * and stores the new value. Toggling SwitchTabs in either direction therefore triggers a switch.
 * While IsEnabled is false, the baseline is not updated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BELDAVIK.WPF.Core.Common
{
    public class TabControlIndexBehavior : Behavior<TabControl>
    {
        public static readonly DependencyProperty SwitchTabsProperty = DependencyProperty.Register("SwitchTabs", typeof(bool), typeof(TabControlIndexBehavior), new UIPropertyMetadata(false, PropertyChanged, CoreceValue));

        public static readonly DependencyProperty TabIndexProperty = DependencyProperty.Register("TabIndex", typeof(int), typeof(TabControlIndexBehavior), new UIPropertyMetadata(0));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(TabControlIndexBehavior), new UIPropertyMetadata(true));

        /// <summary>
        /// SwitchTabsInit holds the last SwitchTabs value acted on. init stays true until that
        /// baseline has been taken.
        /// </summary>
        bool SwitchTabsInit = false;
        bool init = true;

        public bool SwitchTabs
        {
            get { return (bool)GetValue(SwitchTabsProperty); }
            set { SetValue(SwitchTabsProperty, value); }
        }

        /// <summary>
        /// WPF runs coercion before the change callback. So on the first coercion after attachment,
        /// the baseline already equals the new value, and PropertyChanged does nothing for that
        /// set.
        /// </summary>
        private static object CoreceValue(DependencyObject d, object basevalue)
        {
            TabControlIndexBehavior behavior = d as TabControlIndexBehavior;

            if (behavior != null && behavior.AssociatedObject != null)
                if (behavior.init)
                {
                    behavior.SwitchTabsInit = basevalue is bool ? (bool)basevalue : false;
                    behavior.init = false;
                }

            return basevalue;
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabControlIndexBehavior behavior = d as TabControlIndexBehavior;

            // Example: after the baseline is false, setting true with TabIndex 2 selects tab 2 and
            // records true. Setting false later selects tab 2 again.
            if (behavior != null && behavior.AssociatedObject != null && behavior.SwitchTabsInit != (bool)e.NewValue)
                if (behavior.IsEnabled)
                {
                    behavior.AssociatedObject.SelectedIndex = behavior.TabIndex;
                    behavior.SwitchTabsInit = (bool)e.NewValue;
                }
        }

        public int TabIndex
        {
            get { return (int)GetValue(TabIndexProperty); }
            set { SetValue(TabIndexProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }
    }
}
