// Stand-in for Hardcodet's TaskbarIcon: an element that stands for the tray icon. ShowBalloonTip keeps the last
// balloon's title, text and icon; a click on it is raised through RaiseTrayBalloonTipClicked. No tray icon is drawn.
// LeftClickCommand: the command a left click on the tray icon runs (nothing clicks here).
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : FrameworkElement
    {
        public static readonly RoutedEvent TrayBalloonTipClickedEvent =
            EventManager.RegisterRoutedEvent(nameof(TrayBalloonTipClicked), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));

        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register(nameof(ToolTipText), typeof(string), typeof(TaskbarIcon), new PropertyMetadata(null));

        public static readonly DependencyProperty LeftClickCommandProperty =
            DependencyProperty.Register(nameof(LeftClickCommand), typeof(ICommand), typeof(TaskbarIcon), new PropertyMetadata(null));

        public ICommand LeftClickCommand
        {
            get { return (ICommand)GetValue(LeftClickCommandProperty); }
            set { SetValue(LeftClickCommandProperty, value); }
        }

        public event RoutedEventHandler TrayBalloonTipClicked
        {
            add { AddHandler(TrayBalloonTipClickedEvent, value); }
            remove { RemoveHandler(TrayBalloonTipClickedEvent, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public string BalloonTitle { get; private set; }
        public string BalloonMessage { get; private set; }
        public BalloonIcon BalloonSymbol { get; private set; }
        public bool IsBalloonShowing { get; private set; }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            BalloonTitle = title;
            BalloonMessage = message;
            BalloonSymbol = symbol;
            IsBalloonShowing = true;
        }

        public void HideBalloonTip()
        {
            IsBalloonShowing = false;
        }

        /// <summary>Raises TrayBalloonTipClicked, as a click on the balloon does.</summary>
        public void RaiseTrayBalloonTipClicked()
        {
            IsBalloonShowing = false;
            RaiseEvent(new RoutedEventArgs(TrayBalloonTipClickedEvent, this));
        }
    }
}
