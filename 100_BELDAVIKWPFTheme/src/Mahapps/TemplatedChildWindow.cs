using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MahApps.Metro.SimpleChildWindow;
using MaterialDesignThemes.Wpf;

namespace BELDAVIK.WPF.Theme.Mahapps
{
    /// <summary>
    /// A child window that shows a view model through its data template, under a header with the
    /// given icon kind, the view model's Title and a close button. Escape closes it as well.
    /// </summary>
    public class TemplatedChildWindow : ChildWindow
    {
        public TemplatedChildWindow(object viewModel, PackIconKind icon, bool isModal = true)
        {
            IsModal = isModal;
            DataContext = viewModel;
            Icon = icon;
            if (viewModel is INotifyPropertyChanged && viewModel.GetType().GetProperty("Title") != null)
                SetBinding(TitleProperty, new Binding("Title"));

            var close = new Button { Content = "X", HorizontalAlignment = HorizontalAlignment.Right };
            close.Click += (s, e) => Close();
            var header = new DockPanel();
            DockPanel.SetDock(close, Dock.Right);
            header.Children.Add(close);
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(Title)) { Source = this });
            header.Children.Add(title);

            var body = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            body.Children.Add(header);
            body.Children.Add(new ContentPresenter { Content = viewModel });
            Content = body;

            KeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape) Close();
            };
        }

        public PackIconKind Icon { get; }

        /// <summary>False for a child window that leaves the window beneath it usable.</summary>
        public bool IsModal { get; }
    }
}
