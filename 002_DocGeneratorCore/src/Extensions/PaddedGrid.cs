/*
 * A Grid whose Padding is pushed onto every FrameworkElement child as its Margin on each measure
 * pass; because Padding is registered with AffectsMeasure, changing it reruns the pass.
 */
using System.Windows;
using System.Windows.Controls;

namespace DocGenerator.Core.Extensions
{
    /// <summary>
    /// A Grid that keeps a padding around each of its children.
    /// </summary>
    public class PaddedGrid : Grid
    {
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
            "Padding", typeof(Thickness), typeof(PaddedGrid), new FrameworkPropertyMetadata(new Thickness(0), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // SetCurrentValue leaves a binding on the child's Margin in place; a Margin set
            // locally on the child is overwritten.
            foreach (UIElement child in InternalChildren)
                (child as FrameworkElement)?.SetCurrentValue(MarginProperty, Padding);
            return base.MeasureOverride(constraint);
        }
    }
}
