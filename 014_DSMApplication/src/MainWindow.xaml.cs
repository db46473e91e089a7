/*
 * Connects the main window to its MainWindowViewModel once loaded and keeps the tray menu item and
 * taskbar presence in step with the window state. The view model is taken from DataContext in the
 * Loaded handler, so view events are forwarded to it only from then on.
 */
using System;
using System.Windows;
using DSMApplication.ViewModel;

namespace DSMApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private MainWindowViewModel _viewModel;

        public MainWindow()
        {
            InitializeComponent();
            ShowWindowItem.Header = DSMUtilities.Localization.TranslationSupport.GetText("SYSTRAY_SHOW");
            StateChanged += MainWindow_StateChanged;
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Forwards window closing, browser navigation and tab changes to the view model as
        /// commands, reading the view model from DataContext at load time.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel = DataContext as MainWindowViewModel;
            Closing += _viewModel.View_Closing;
            _viewModel.LoadIconCommand.Execute(myIcon);
            DashboardFrame.Navigating += (s, args) => _viewModel.WebBrowserNavigatingCommand.Execute(args);
            DSMTabs.SelectionChanged += (s, args) =>
            {
                // SelectionChanged bubbles up from selectors inside the tabs, so only events
                // raised by DSMTabs itself trigger a refresh with the new tab index.
                if (args.OriginalSource == DSMTabs) _viewModel.RefreshViewModelCommand.Execute(DSMTabs.SelectedIndex);
            };
        }

        /// <summary>
        /// Minimizing hides the window from the taskbar and labels the menu item as show; returning
        /// to Normal reverses this and focuses the window. Maximized changes neither.
        /// </summary>
        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                ShowWindowItem.Header = DSMUtilities.Localization.TranslationSupport.GetText("SYSTRAY_SHOW");
                ShowInTaskbar = false;
                return;
            }

            if (WindowState == WindowState.Normal)
            {
                ShowWindowItem.Header = DSMUtilities.Localization.TranslationSupport.GetText("SYSTRAY_HIDE");
                ShowInTaskbar = true;
                Focus();
            }
        }
    }
}
