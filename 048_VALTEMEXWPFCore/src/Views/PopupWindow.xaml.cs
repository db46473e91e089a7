using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace VALTEMEX.WPF.Core.Views
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : Window
    {
        #region Constants

        private const int GWL_STYLE = -16; //Index of the window style value
        private const int WS_SYSMENU = 0x80000; //Window style flag for the system menu on the title bar

        #endregion

        #region WinApi

        /// <summary>
        /// Sets a window value (used to disable the system menu on the title bar).
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Gets a window value (used to read the current window style).
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        #endregion

        #region constructors

        /// <summary>
        /// The constructor for PopupWindow. Initializes the pop-up's ability to close.
        /// </summary>
        /// <param name="canClose">Whether the pop-up can be closed.</param>
        public PopupWindow(Boolean canClose)
        {
            InitializeComponent();

            _canClose = canClose;

            // The window handle exists only once the window is created, so the style change waits
            // for Loaded.
            this.Loaded += PopupWindowLoaded;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Sets the pop-up's style upon load.
        /// </summary>
        private void PopupWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Closable pop-ups keep the default style, system menu included.
            if (_canClose)
                return;

            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Reads the current style and clears only the system-menu bit, leaving all other style
            // flags as they were.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        #endregion

        #region fields

        /// <summary>
        /// Gets or sets whether the pop-up can be closed.
        /// </summary>
        private Boolean _canClose;

        #endregion
    }
}
