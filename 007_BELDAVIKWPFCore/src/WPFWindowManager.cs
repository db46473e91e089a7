/*
 * Keeps one shared registry of open windows keyed by their view model and offers show, dialog,
 * restore, close and removal operations over it. Every show path goes through CreateWindow, which
 * instantiates the window type named by ViewList.ViewName, registers it under the view model,
 * unregisters it from its Closed event and forces software rendering once it has loaded. The show
 * methods then set DataContext to that same view model and display the window, and exceptions
 * raised there are passed to CloseWindowOnError, which closes the window, shows a message, logs
 * and unregisters. Lookups by ViewList return the first registered window whose runtime type
 * equals ViewName exactly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using BELDAVIK.WPF.Controls;
using BELDAVIK.WPF.Extensions;
using BELDAVIK.WPF.Navigation;
using Microsoft.Practices.ServiceLocation;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.WPF.Core
{
    public class WPFWindowManager
    {
        /// <summary>
        /// The logger is resolved from ServiceLocator.Current, so the locator must be configured
        /// before Instance is first read.
        /// </summary>
        private WPFWindowManager()
        {
            _visibleWindows = new Dictionary<INotifyPropertyChanged, Window>();
            logger = ServiceLocator.Current.GetInstance<ILogger>();
        }

        private readonly ILogger logger;
        /// <summary>
        /// The dictionary is static, so it is shared by all callers; each view model maps to at
        /// most one window, and registering the same view model twice makes Add throw.
        /// </summary>
        public static Dictionary<INotifyPropertyChanged,Window> _visibleWindows;
        private static WPFWindowManager _instance;

        public static WPFWindowManager Instance
        {
            get
            {
                // The instance is created on first access with no locking.
                return _instance ?? (_instance = new WPFWindowManager());
            }
        }

        public bool WindowExists(ViewList view)
        {
            // The comparison uses the exact runtime type, so a window of a derived type does not
            // match.
            var window = _visibleWindows.Values.FirstOrDefault(x => x.GetType() == view.ViewName);
            return window != null;
        }

        public Window GetCurrentWindowFromView(ViewList view = null)
        {
            if (view == null)
                return _visibleWindows.Values.FirstOrDefault();
            // If no window of the requested type is open, any tracked window is returned instead;
            // null only when none is tracked.
            return _visibleWindows.Values.FirstOrDefault(x => x.GetType() == view.ViewName) ??
                   _visibleWindows.Values.FirstOrDefault();
        }

        public void BringWindowToFront(ViewList view)
        {
            var window = _visibleWindows.Values.FirstOrDefault(x => x.GetType() == view.ViewName);
            if(window!=null)
                window.Activate();
        }

        public void BringWindowToFront(INotifyPropertyChanged viewModel)
        {
            // An unknown view model is ignored rather than throwing.
            var window = _visibleWindows.ContainsKey(viewModel) ? _visibleWindows[viewModel] : null;
            if (window == null)
                return;
            window.Activate();
        }

        public void ShowWindow(ViewList view, INotifyPropertyChanged viewModel, WindowStyle style, string windowTitle)
        {
            // Style and title are applied before the try block, so only DataContext and Show
            // failures reach CloseWindowOnError.
            var window = CreateWindow(view, viewModel);
            window.WindowStyle = style;
            window.Title = windowTitle;
            try
            {
                if (window != null)
                {
                    window.DataContext = viewModel;
                    window.Show();
                }
            }
            catch (Exception e)
            {
                if (viewModel != null)
                    CloseWindowOnError(viewModel, e);
            }
        }
        public void ShowDialogWindow(ViewList view, INotifyPropertyChanged viewModel, INotifyPropertyChanged parent = null, int margin = 0)
        {
            var window = CreateWindow(view, viewModel);
            try
            {
                if (window != null)
                {
                    // Owner is the parent's registered window if there is one; otherwise it is the
                    // first other tracked window, and the Equals check skips the new window, which
                    // CreateWindow has already registered.
                    var parentWindow = parent != null && _visibleWindows.ContainsKey(parent) && _visibleWindows[parent] != null ? _visibleWindows[parent] : _visibleWindows.Values.FirstOrDefault(w => !Equals(window, w));
                    if (parentWindow != null)
                    {
                        // A gray rectangle at 60 percent opacity is laid over the parent's first
                        // logical Grid; the using block removes it only after the modal ShowDialog
                        // returns.
                        var draggable = parentWindow.FindLogicalChildren<Grid>().FirstOrDefault();
                        var shapeAdorned = new Rectangle();
                        shapeAdorned.Fill = new SolidColorBrush(Colors.Gray);
                        shapeAdorned.Opacity = 0.6;
                        using (new OverlayAdorner<Rectangle>(draggable, shapeAdorned).Overlay())
                    {
                            window.Owner = parentWindow;
                            window.DataContext = viewModel;
                            if (margin > 0)
                            {
                                // Left is derived from the parent's width, not its position: a
                                // parent 1200 wide with margin 400 puts the dialog at Left 800.
                                window.Left = parentWindow.Width - margin;
                            }
                            // ShowDialog blocks until the dialog closes, and by then window_Closed
                            // has unregistered it.
                            window.ShowDialog();
                        }
                    }
                    else
                    {
                        window.DataContext = viewModel;
                        window.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                if (viewModel != null)
                    CloseWindowOnError(viewModel, e);
            }
        }
        public void ShowDialogWindow(ViewList view, INotifyPropertyChanged viewModel, ViewList parentView)
        {
            var window = CreateWindow(view, viewModel);
            try
            {
                if (window != null)
                {
                    // If parentView is null or no window of that type is open, the first other
                    // tracked window becomes the owner.
                    var parentWindow = _visibleWindows.Values.FirstOrDefault(x => !Equals(window, x) && x.GetType() == parentView?.ViewName) ?? _visibleWindows.Values.FirstOrDefault(x => !Equals(window, x));
                    if (parentWindow != null)
                    {
                        var draggable = parentWindow.FindLogicalChildren<Grid>().FirstOrDefault();
                        var shapeAdorned = new Rectangle();
                        shapeAdorned.Fill = new SolidColorBrush(Colors.Gray);
                        shapeAdorned.Opacity = 0.6;
                        using (new OverlayAdorner<Rectangle>(draggable, shapeAdorned).Overlay())
                        {
                            window.Owner = parentWindow;
                            window.DataContext = viewModel;
                            window.ShowDialog();
                        }
                    }
                    else
                    {
                        window.DataContext = viewModel;
                        window.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                if (viewModel != null)
                    CloseWindowOnError(viewModel, e);
            }
        }
        public void ShowDialogWindow(ViewList view, INotifyPropertyChanged viewModel, IntPtr parentHandle)
        {
            var window = CreateWindow(view, viewModel);
            
            try
            {
                if (window != null)
                {
                    // Ownership is set through the native handle, so the parent can be a non-WPF
                    // window that is not in the registry.
                    new WindowInteropHelper(window).Owner = parentHandle;
                    window.DataContext = viewModel;
                    window.ShowDialog();
                }
            }
            catch (Exception e)
            {
                if (viewModel != null)
                    CloseWindowOnError(viewModel, e);
            }
        }
        public Window ShowWindow(ViewList view, INotifyPropertyChanged viewModel, bool minimized = false, bool isStandAlone = false, bool topMost = false)
        {
            Window window = null;
            // With isStandAlone set and a window of this type already open, nothing is created and
            // null is returned.
            if (!isStandAlone || _visibleWindows.Values.FirstOrDefault(x => x.GetType() == view.ViewName) == null)
            {
                 window = CreateWindow(view, viewModel);
                try
                {
                    if (window != null)
                    {
                        if (minimized)
                        {
                            // The window starts hidden, minimized and off the taskbar, and is
                            // hidden again after Show, so it gets created without ever appearing;
                            // ShowWindow(view) or ShowWindow(viewModel) can restore it later.
                            window.Visibility = Visibility.Hidden;
                            window.WindowState = WindowState.Minimized;
                            window.ShowInTaskbar = false;
                        }
                        if (topMost)
                        {
                            // Topmost is set before Show, so the window appears above others from
                            // the start.
                            window.Topmost = true;
                        }
                        window.DataContext = viewModel;

                        window.Show();
                        if (minimized)
                        {
                            window.Hide();
                        }
                    }
                }
                catch (Exception e)
                {
                    if (viewModel != null)
                        CloseWindowOnError(viewModel, e);
                }
            }
            return window;
        }

        public void ShowWindow(ViewList view, INotifyPropertyChanged viewModel, bool minimized = false)
        {
            // Same as the overload above, without the stand-alone check or topmost option, and it
            // returns nothing.
            var window =  CreateWindow(view, viewModel);
            try
            {
                if (window != null)
                {
                    if (minimized)
                    {
                        window.Visibility = Visibility.Hidden;
                        window.WindowState = WindowState.Minimized;
                        window.ShowInTaskbar = false;
                    }
                    window.DataContext = viewModel;
                    window.Show();
                    if (minimized)
                    {
                        window.Hide();
                    }
                }
            }
            catch (Exception e)
            {
                if (viewModel != null)
                    CloseWindowOnError(viewModel, e);
            }
        }

        public void ShowWindow(ViewList view)
        {
            var existing = _visibleWindows.Values.FirstOrDefault(x => x.GetType() == view.ViewName);
            if (existing == null) return;
            // Only a minimized or invisible window is restored; a window that is already visible
            // and not minimized is left alone and not activated.
            if (existing.WindowState != WindowState.Minimized && existing.IsVisible) return;

            existing.Visibility = Visibility.Visible;
            existing.WindowState = WindowState.Normal;
            existing.ShowInTaskbar = true;
            // Activate is queued at ContextIdle, so it runs after the dispatcher has handled the
            // higher-priority work caused by the state changes above.
            existing.Dispatcher.BeginInvoke(new Action(() => existing.Activate()), DispatcherPriority.ContextIdle);
        }

        public void ShowWindow(INotifyPropertyChanged viewModel)
        {
            var existing = _visibleWindows.ContainsKey(viewModel) ? _visibleWindows[viewModel] : null;
            if (existing == null) return;
            if (existing.WindowState != WindowState.Minimized && existing.IsVisible) return;

            existing.Visibility = Visibility.Visible;
            existing.WindowState = WindowState.Normal;
            existing.ShowInTaskbar = true;
            // The same restore as the view-based overload, but the window is found by its
            // registered view model.
            existing.Dispatcher.BeginInvoke(new Action(() => existing.Activate()), DispatcherPriority.ContextIdle);
        }

        public INotifyPropertyChanged CloseWindow(INotifyPropertyChanged viewModel)
        {
            if (_visibleWindows.ContainsKey(viewModel))
            {
                var window = _visibleWindows[viewModel];
                if (window != null)
                {
                    // When called from another thread, Close is run synchronously on the window's
                    // own dispatcher.
                    if (!window.Dispatcher.CheckAccess()) {
                        window.Dispatcher.Invoke(new Action(() => { window.Close(); }));
                    }
                    else {
                        window.Close();
                    }
                }
                // Closing raises Closed, whose handler may already have removed the entry;
                // removing a missing key here just returns false.
                _visibleWindows.Remove(viewModel);
            } 
            return viewModel;
        }

        public INotifyPropertyChanged CloseWindowOnError(INotifyPropertyChanged viewModel, Exception e = null)
        {
            if (_visibleWindows.ContainsKey(viewModel))
            {
                var window = _visibleWindows[viewModel];
                if (window != null)
                {
                    if (!window.Dispatcher.CheckAccess()) {
                        window.Dispatcher.Invoke(new Action(() => { window.Close(); }));
                    }
                    else {
                        window.Close();
                    }
                    // The message box and log entry appear only when a registered window existed;
                    // the exception is logged when given, otherwise the view model is.
                    MessageBox.Show(TranslationDictionary.GetText("WPF_MSGBOX_VIEW_CREATION_UNKNOWN_ERROR"), "",
                        MessageBoxButton.OK);
                    if(e==null)
                        logger.Error($"Closing window, Error when creating window: {viewModel}");
                    else
                    logger.Error($"Error when creating window: {e}");
                }
                _visibleWindows.Remove(viewModel);
            }
            return viewModel;
        }

        public bool Remove(ViewList viewToRemove)
        {
            var window = _visibleWindows.Values.FirstOrDefault(x => x.GetType() == viewToRemove.ViewName);
            if (window != null)
            {
                // The key is the window's DataContext, which the show methods set to the
                // registration view model; the window is untracked, not closed.
                _visibleWindows.Remove((INotifyPropertyChanged)window.DataContext);
            }
            return window != null;
        }

        public bool Remove(INotifyPropertyChanged viewModel)
        {
            if (_visibleWindows.ContainsKey(viewModel))
            {
                _visibleWindows.Remove(viewModel);
            }
            // The result reports whether the argument was non-null, not whether an entry was
            // removed.
            return viewModel != null;
        }

        private static Window CreateWindow(ViewList view, INotifyPropertyChanged viewModel)
        {
            // Passing true allows a non-public constructor; a type that is not a Window gives
            // null, and nothing is registered.
            var window = Activator.CreateInstance(view.ViewName, true) as Window;
            if (window != null)
            {
                // The window is registered before it is shown, so lookups made while it loads
                // already find it.
                _visibleWindows.Add(viewModel, window);
                window.Closed += window_Closed;
                // Once loaded, the window's composition target is switched to software-only
                // rendering.
                window.Loaded += (s, e) =>
                {
                    var hwndSource = PresentationSource.FromVisual((Window) s) as HwndSource;
                    if (hwndSource != null)
                    {
                        var t = hwndSource.CompositionTarget;
                        if (t != null)
                            t.RenderMode = RenderMode.SoftwareOnly;
                    }
                };
            }
            return window;
        }

        private static void window_Closed(object sender, EventArgs e)
        {
            var window = sender as Window;
            if (window != null)
            {
                // The entry is found through the current DataContext, so if the DataContext was
                // changed after registration the original entry stays.
                var viewModel = window.DataContext as INotifyPropertyChanged;
                if (viewModel != null && _visibleWindows.ContainsKey(viewModel))
                {
                    _visibleWindows.Remove(viewModel);
                }
            }
        }
    }
}
