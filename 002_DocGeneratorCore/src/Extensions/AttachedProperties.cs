/*
 * Registers a bool attached property, IsFocusRequired, that XAML can set on any DependencyObject
 * through the static Get and Set accessors; its default value is false.
 */
using System.Windows;

namespace DocGenerator.Core.Extensions
{
    public class AttachedProperties : DependencyObject
    {
        /// <summary>
        /// The metadata has no change callback, so setting the value only stores it.
        /// </summary>
        public static readonly DependencyProperty IsFocusRequiredProperty = DependencyProperty.RegisterAttached(
            "IsFocusRequired", typeof(bool), typeof(AttachedProperties), new FrameworkPropertyMetadata(default(bool))
            );

        public static bool GetIsFocusRequired(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusRequiredProperty);
        }

        public static void SetIsFocusRequired(DependencyObject obj, bool value )
        {
            obj.SetValue(IsFocusRequiredProperty, value);
        }
    }
}
