/*
 * Message window that removes the title-bar system menu, and with it the close button, by clearing
 * the WS_SYSMENU style bit through user32 calls once its native window handle exists.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace DSMApplication.View
{

    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView
    {
        private const int GWL_STYLE = -16;
        private const uint WS_SYSMENU = 0x80000;

        public MessageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OnSourceInitialized is the first point at which the window has an HWND; the current
        /// style is read and only the WS_SYSMENU bit is cleared, leaving every other style bit
        /// intact.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & (~WS_SYSMENU)));

            base.OnSourceInitialized(e);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd,
           int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd,
           int nIndex, uint dwNewLong);
    }
}
