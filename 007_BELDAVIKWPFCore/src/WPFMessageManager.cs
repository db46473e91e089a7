/*
 * Shows OK-only message boxes on the application's UI thread through one shared, lazily created
 * instance. When a parent view model maps to a visible window in WPFWindowManager, that window
 * owns the box; otherwise the box has no owner.
 */
using System.ComponentModel;
using System.Windows;

namespace BELDAVIK.WPF.Core
{
    public class WPFMessageManager
    {
        #region Data Members

        private static WPFMessageManager _instace;

        #endregion

        private WPFMessageManager()
        {

        }

        #region Singleton

        public static WPFMessageManager Instance
        {
            // Created on the first read of Instance and reused afterwards.
            get { return _instace ?? (_instace = new WPFMessageManager()); }
        }

        #endregion

        #region Messages

        public void DisplayMessage(INotifyPropertyChanged parentViewModel, string message, string title = "")
        {
            // Falls back to the ownerless box when the window table is missing, the view model is
            // not a key in it, or its entry is null.
            if (WPFWindowManager._visibleWindows != null && WPFWindowManager._visibleWindows.ContainsKey(parentViewModel) && WPFWindowManager._visibleWindows[parentViewModel] != null)
            {
                // Dispatcher.Invoke runs synchronously, so the caller waits on any thread until
                // the user closes the box.
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show(Window.GetWindow(WPFWindowManager._visibleWindows[parentViewModel]), message, title, MessageBoxButton.OK));
                return;
            }
            DisplayMessage(message, title);
        }

        public void DisplayMessage(string message, string title = "")
        {
            Application.Current.Dispatcher.Invoke(() => MessageBox.Show(message, title, MessageBoxButton.OK));
        }
        #endregion
    }
}
