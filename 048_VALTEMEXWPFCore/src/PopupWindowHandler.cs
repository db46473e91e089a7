using System;
using System.Windows;
using VALTEMEX.WPF.Core.Views;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    /// Each handler owns one PopupWindow created in its constructor. A closed WPF window cannot be
    /// shown again, so after Close this handler cannot Show again.
    /// </summary>
    public class PopupWindowHandler : IPopupWindowHandler
    {
        #region constructors

        /// <summary>
        /// The constructor for PopupWindowHandler
        /// </summary>
        /// <param name="title">The title of the popup window object.</param>
        /// <param name="canClose">Whether the popup can be closed.</param>
        /// <param name="closingAction">The action to take when the popup is closed.</param>
        public PopupWindowHandler(string title, bool canClose, Action closingAction)
        {
            // Remains false until Show is called.
            IsOpen = false;
            _closingAction = closingAction;
            _popupWindow = new PopupWindow(canClose) { Title = title, 
                                                       WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                                       ShowActivated = true };
            // Unsubscribed again in PopupWindowClosed, since the window closes only once.
            _popupWindow.Closed += PopupWindowClosed;
        }

        #endregion

        #region private functions

        private void PopupWindowClosed(object sender, EventArgs e)
        {
            // The closing action runs before IsOpen becomes false, so it still sees IsOpen as
            // true.
            if (_closingAction != null)
                _closingAction();

            IsOpen = false;

            _popupWindow.Closed -= PopupWindowClosed;
        }

        #endregion

        #region public functions

        /// <summary>
        /// Shows the popup window object with a dynamic controller.
        /// </summary>
        /// <param name="viewModel">The data context of the controller object.</param>
        /// <returns>Mock guid object to fulfill interface.</returns>
        public Guid Show(BaseViewModel viewModel)
        {
            // Lets a ClosableViewModel close its own popup through this handler. Other view models
            // get no such link.
            if (viewModel is ClosableViewModel)
            {
                (viewModel as ClosableViewModel).CloseAction = new Action(this.Close);
            }
            // Set before Show so the first render binds to the model. The window's ContentControl
            // binds directly to the DataContext.
            _popupWindow.DataContext = viewModel;
            // Modeless: returns at once instead of waiting for the window to close.
            _popupWindow.Show();

            IsOpen = true;

            // A new Guid on each call. It is not stored, and nothing here uses it later.
            return Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets whether a popup window object is open.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Closes the popup window object.
        /// </summary>
        public void Close()
        {
            // Raises Closed, which runs the closing action and resets IsOpen.
            _popupWindow.Close();
        }

        /// <summary>
        /// Gets or sets the popup window's window style.
        /// </summary>
        public WindowStyle WindowStyle
        { 
            get { return this._popupWindow.WindowStyle; } 
            set { this._popupWindow.WindowStyle = value; } 
        }

        /// <summary>
        /// Gets or sets the popup window's window state.
        /// </summary>
        public WindowState WindowState
        { 
            get { return this._popupWindow.WindowState; } 
            set { this._popupWindow.WindowState = value; } 
        }

        /// <summary>
        /// Activates the popup window and brings to forefront.
        /// </summary>
        public void Activate() 
        { 
            _popupWindow.Activate();
        }

        #endregion

        #region fields

        /// <summary>
        /// Gets or sets the Action to take when the pop-up is closed.
        /// </summary>
        readonly Action _closingAction;

        /// <summary>
        /// The popup window being managed by IPopupWindowHandler.
        /// </summary>
        readonly PopupWindow _popupWindow;

        #endregion
    }
}
