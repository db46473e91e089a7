/*
 * Wraps the BaseViewModel shown inside a popup window. The constructor assigns through the
 * CurrentFunction setter, so RaisePropertyChanged is also called at construction.
 */
using VALTEMEX.WPF.Core.DataModels;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core.ViewModels
{
    public class PopupWindowViewModel : NotifyPropertyBase
    {
        private BaseViewModel _currentFunction;

        /// <summary>
        /// The DataContext of PopupWindowView displaying a specific dynamic control.
        /// </summary>
        public BaseViewModel CurrentFunction
        {
            get { return _currentFunction; }
            set
            {
                _currentFunction = value;
                RaisePropertyChanged(() => CurrentFunction);
            }
        }

        /// <summary>
        /// context may be any BaseViewModel; null is stored as given.
        /// </summary>
        public PopupWindowViewModel(BaseViewModel context)
        {
            CurrentFunction = context;
        }
    }
}
