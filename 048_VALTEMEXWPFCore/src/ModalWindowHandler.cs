/*
 * Shows a MessageViewModel in a modal window that is borderless, cannot be resized and is centered
 * on screen, with the view model as its DataContext. Both methods are virtual, so a subclass can
 * supply a different window.
 */
using System;
using System.Windows;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    /// A class to handle Modal Windows
    /// </summary>
    public class ModalWindowHandler : IModalWindowHandler
    {
        /// <summary>
        /// Called when a modal window is opened. Should open ModalWindow.
        /// </summary>
        public virtual void ShowDialog(MessageViewModel messageViewModel)
        {
            var window = new Window
                         {
                             DataContext = messageViewModel,
                             WindowStartupLocation = WindowStartupLocation.CenterScreen,
                             WindowStyle = WindowStyle.None,
                             ResizeMode = ResizeMode.NoResize
                         };

            // ShowDialog blocks the caller until the window closes, and its result is discarded
            // here.
            window.ShowDialog();
        }

        public virtual Boolean ShowYesNoDialog(MessageViewModel messageViewModel) 
        {
            var window = new Window
            {
                DataContext = messageViewModel,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize
            };

            // WPF returns null here when the window closes without its DialogResult being set.
            Boolean? result = window.ShowDialog();

            // A null result, as when the window is closed without a choice, counts as "no".
            if (result == null)
            {
                return false;
            }
            else
            {
                return (Boolean)result;
            }
        }
    }
}
