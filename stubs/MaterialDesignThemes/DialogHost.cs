// Stand-in for MaterialDesignThemes.Wpf.DialogHost: a host control named by an identifier; Show puts content in the
// loaded host of that identifier, which draws it over its own content while open, and completes with the parameter
// given to CloseDialogCommand (or null when IsOpen is set to false).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        private static readonly List<DialogHost> LoadedInstances = new List<DialogHost>();

        /// <summary>Closes the dialog that holds the element the command is raised from; its parameter is the result.</summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost), new PropertyMetadata(null));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost),
                new PropertyMetadata(false, (d, e) => { if (!(bool)e.NewValue) ((DialogHost)d).Close(null); }));

        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost), new PropertyMetadata(null));

        private TaskCompletionSource<object> _session;

        public DialogHost()
        {
            Template = CreateTemplate();
            Loaded += (s, e) => { if (!LoadedInstances.Contains(this)) LoadedInstances.Add(this); };
            Unloaded += (s, e) => LoadedInstances.Remove(this);
            CommandBindings.Add(new CommandBinding(CloseDialogCommand, (s, e) => Close(e.Parameter)));
        }

        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            set { SetValue(DialogContentProperty, value); }
        }

        /// <summary>Shows content in the loaded host with the given identifier; the task ends when the dialog is closed.</summary>
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            if (content == null) throw new ArgumentNullException(nameof(content));
            var targets = LoadedInstances.Where(h => Equals(h.Identifier, dialogIdentifier)).ToList();
            if (targets.Count == 0)
                throw new InvalidOperationException("No loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");
            if (targets.Count > 1)
                throw new InvalidOperationException("More than one loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");
            return targets[0].Open(content);
        }

        /// <summary>
        /// The library also has Show overloads that take opened and closing event handlers; this
        /// stub has none.
        /// </summary>
        public static Task<object> Show(object content)
        {
            return Show(content, null);
        }

        private Task<object> Open(object content)
        {
            if (IsOpen) throw new InvalidOperationException("The DialogHost is already open.");
            _session = new TaskCompletionSource<object>();
            DialogContent = content;
            IsOpen = true;
            return _session.Task;
        }

        /// <summary>Ends the open session, if any, with the given result.</summary>
        private void Close(object result)
        {
            // No DialogClosing event is raised here, unlike the library, so nothing can see or
            // cancel the close before the returned task completes.
            var session = _session;
            if (session == null) return;
            _session = null;
            IsOpen = false;
            DialogContent = null;
            session.TrySetResult(result);
        }

        /// <summary>The host's content and, while IsOpen, a shaded cover over it that holds DialogContent.</summary>
        private static ControlTemplate CreateTemplate()
        {
            var content = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Content");
            var dialog = new FrameworkElementFactory(typeof(ContentPresenter));
            dialog.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(DialogContentProperty));
            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            card.AppendChild(dialog);
            var cover = new FrameworkElementFactory(typeof(Grid), "PART_Cover");
            cover.SetValue(Panel.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            cover.SetValue(VisibilityProperty, Visibility.Collapsed);
            cover.AppendChild(card);
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(content);
            root.AppendChild(cover);

            var template = new ControlTemplate(typeof(DialogHost)) { VisualTree = root };
            var open = new Trigger { Property = IsOpenProperty, Value = true };
            open.Setters.Add(new Setter(VisibilityProperty, Visibility.Visible, "PART_Cover"));
            open.Setters.Add(new Setter(IsEnabledProperty, false, "PART_Content"));
            template.Triggers.Add(open);
            return template;
        }
    }
}
