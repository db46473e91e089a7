using System.Windows;
using System.Windows.Interactivity;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core.Triggers
{
    /// <summary>
    /// Trigger action that shows <see cref="ViewModel"/> in a popup window titled <see cref="Title"/>.
    /// Derived actions run their own step first and call the base to show the popup.
    /// </summary>
    public class ShowPopupAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ShowPopupAction), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(BaseViewModel), typeof(ShowPopupAction), new UIPropertyMetadata(null));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public BaseViewModel ViewModel
        {
            get { return (BaseViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Opens a closable popup for the view model; without a view model nothing is shown.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (ViewModel == null)
                return;

            new PopupWindowHandler(Title, true, null).Show(ViewModel);
        }
    }
}
