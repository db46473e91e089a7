// Stand-in for MahApps.Metro.SimpleChildWindow: a child window shown over a window's content, and the manager that
// shows it and completes when it is closed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.SimpleChildWindow
{
    /// <summary>A window-like control shown inside a window; Close() ends it.</summary>
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ChildWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(ChildWindow), new PropertyMetadata(false));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object ChildWindowResult { get; set; }

        public event EventHandler ClosingFinished;

        public bool Close(object childWindowResult = null)
        {
            if (!IsOpen) return false;
            ChildWindowResult = childWindowResult;
            IsOpen = false;
            // This stub raises ClosingFinished at once, whereas in MahApps.Metro.SimpleChildWindow
            // it is raised when the closing animation ends.
            ClosingFinished?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public static class ChildWindowManager
    {
        public enum OverlayFillBehavior
        {
            WindowContent,
            FullWindow
        }

        /// <summary>Shows the child window over the window's whole area (or its content) and completes when it is closed.</summary>
        public static Task ShowChildWindowAsync(Window window, ChildWindow dialog, OverlayFillBehavior overlayFillBehavior = OverlayFillBehavior.WindowContent)
        {
            Panel container = null;
            if (window != null)
            {
                container = overlayFillBehavior == OverlayFillBehavior.FullWindow
                    ? FirstPanel(window)
                    : window.Content as Panel;
            }
            return ShowChildWindowAsync(window, dialog, container);
        }

        /// <summary>Shows the child window in the given panel (or the window's content panel) and completes when it is closed.</summary>
        public static Task ShowChildWindowAsync(Window window, ChildWindow dialog, Panel container)
        {
            if (dialog == null) throw new ArgumentNullException(nameof(dialog));
            container = container ?? window?.Content as Panel;
            if (container == null)
                throw new InvalidOperationException("The child window needs a Panel to be shown in.");

            var done = new TaskCompletionSource<object>();
            EventHandler closed = null;
            closed = (s, e) =>
            {
                dialog.ClosingFinished -= closed;
                container.Children.Remove(dialog);
                done.TrySetResult(dialog.ChildWindowResult);
            };
            dialog.ClosingFinished += closed;
            Grid.SetRowSpan(dialog, Math.Max(1, (container as Grid)?.RowDefinitions.Count ?? 1));
            Grid.SetColumnSpan(dialog, Math.Max(1, (container as Grid)?.ColumnDefinitions.Count ?? 1));
            container.Children.Add(dialog);
            dialog.IsOpen = true;
            return done.Task;
        }

        private static Panel FirstPanel(Window window)
        {
            foreach (var panel in MahApps.Metro.Controls.TreeHelper.FindChildren<Panel>(window))
                return panel;
            return window.Content as Panel;
        }
    }
}

namespace MahApps.Metro.SimpleChildWindow.Utils
{
    public static class TreeHelper
    {
        /// <summary>All descendants of type T, depth first.</summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source, bool forceUsingTheVisualTreeHelper = false) where T : DependencyObject
        {
            return MahApps.Metro.Controls.TreeHelper.FindChildren<T>(source, forceUsingTheVisualTreeHelper);
        }
    }
}
