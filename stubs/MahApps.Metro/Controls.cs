// Stand-in for MahApps.Metro's MahApps.Metro.Controls: MetroWindow (a plain Window that draws its Flyouts over its
// content; an open Flyout fills it), Flyout (a Close button by its header), FlyoutsControl and the TreeHelper.FindChildren walk. No Metro styling.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window that can host flyouts.</summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow), new PropertyMetadata(null));

        public MetroWindow()
        {
            Template = CreateTemplate();
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }

        /// <summary>The content and, over it, the Flyouts (in the visual tree, so they get the DataContext).</summary>
        private static ControlTemplate CreateTemplate()
        {
            var flyouts = new FrameworkElementFactory(typeof(ContentPresenter));
            flyouts.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(FlyoutsProperty));
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            root.AppendChild(flyouts);
            var adorners = new FrameworkElementFactory(typeof(AdornerDecorator));
            adorners.AppendChild(root);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(adorners);
            return new ControlTemplate(typeof(MetroWindow)) { VisualTree = border };
        }
    }

    /// <summary>Holds the flyouts of a window, one over the other.</summary>
    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    /// <summary>A panel that slides in: content with a header and an open state.</summary>
    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Background = SystemColors.WindowBrush;
            Template = CreateTemplate();
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>A close button and the header above the content, on the flyout's background.</summary>
        private static ControlTemplate CreateTemplate()
        {
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "Close");
            close.SetValue(DockPanel.DockProperty, Dock.Right);
            close.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                new RoutedEventHandler((sender, e) => ((Flyout)((FrameworkElement)sender).TemplatedParent).IsOpen = false));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            var top = new FrameworkElementFactory(typeof(DockPanel));
            top.SetValue(DockPanel.DockProperty, Dock.Top);
            top.AppendChild(close);
            top.AppendChild(header);
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(top);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(panel);
            return new ControlTemplate(typeof(Flyout)) { VisualTree = border };
        }
    }

    public static class TreeHelper
    {
        /// <summary>All descendants of type T, depth first, through the visual tree (and the logical tree where an element has no visual children yet, unless told otherwise).</summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source, bool forceUsingTheVisualTreeHelper = false) where T : DependencyObject
        {
            if (source == null) yield break;
            foreach (var child in GetChildObjects(source, forceUsingTheVisualTreeHelper))
            {
                if (child is T match) yield return match;
                foreach (var descendant in FindChildren<T>(child, forceUsingTheVisualTreeHelper)) yield return descendant;
            }
        }

        internal static IEnumerable<DependencyObject> GetChildObjects(DependencyObject parent, bool forceUsingTheVisualTreeHelper)
        {
            var visualCount = (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            if (visualCount > 0 || forceUsingTheVisualTreeHelper)
            {
                for (var i = 0; i < visualCount; i++) yield return VisualTreeHelper.GetChild(parent, i);
                yield break;
            }
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
                if (child is DependencyObject d) yield return d;
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Result of a Metro message dialog.</summary>
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1
    }
}
