/*
 * Draws one element over another through WPF's adorner layer. The constructor makes the overlay
 * the adorner's only visual child. Overlay() adds the adorner to the adorned element's layer and
 * returns a disposable that removes it. Measure and arrange size the overlay to cover the adorned
 * element exactly.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BELDAVIK.WPF.Controls
{
    /// <summary>
    /// Lays an element (e.g. a dimming rectangle) over another one through its adorner layer. Overlay() shows it;
    /// disposing the returned object takes it away again.
    /// </summary>
    public class OverlayAdorner<T> : Adorner where T : UIElement
    {
        private readonly T _overlay;

        public OverlayAdorner(UIElement adornedElement, T overlay) : base(adornedElement)
        {
            _overlay = overlay;
            AddVisualChild(_overlay);
            IsHitTestVisible = true;
        }

        public IDisposable Overlay()
        {
            // When there is no adorner layer above the element (for example before it sits in a
            // window), layer is null, so nothing is shown and disposing the result does nothing.
            var layer = AdornedElement == null ? null : AdornerLayer.GetAdornerLayer(AdornedElement);
            layer?.Add(this);
            return new Removal(() => layer?.Remove(this));
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _overlay;

        protected override Size MeasureOverride(Size constraint)
        {
            _overlay.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _overlay.Arrange(new Rect(finalSize));
            return finalSize;
        }

        private sealed class Removal : IDisposable
        {
            private Action _remove;

            public Removal(Action remove)
            {
                _remove = remove;
            }

            public void Dispose()
            {
                _remove?.Invoke();
                // Clearing the action makes a second Dispose do nothing instead of removing the
                // adorner again.
                _remove = null;
            }
        }
    }
}
