/*
 * Base view model with a busy indicator. SetBusy shows it with a message key, WPF_DEFAULT_LOADING
 * by default, and SetIdle hides it, each raising change notifications for bound views. IsBusy
 * starts as Visibility.Visible, the enum default, until SetIdle runs.
 */
namespace DocGenerator.Core.ViewModels.Templates
{

    #region Using Statements

    using VALTEMEX.WPF.Core.ViewModels;
    using System.Windows;

    #endregion

    public abstract class DocGeneratorBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Visibility of IsBusyIcon In certain pages (JumpPages)
        /// </summary>
        public Visibility IsBusy { get; private set; }
        public string BusyMessage { get; private set; }

        public void SetBusy()
        {
            SetBusy("WPF_DEFAULT_LOADING");
        }

        public void SetBusy(string message)
        {
            IsBusy = Visibility.Visible;
            BusyMessage = message;

            this.RaisePropertyChanged(() => this.IsBusy);
            this.RaisePropertyChanged(() => this.BusyMessage);
        }

        public void SetIdle()
        {
            // Only the visibility changes here, so BusyMessage keeps its last value.
            IsBusy = Visibility.Collapsed;

            this.RaisePropertyChanged(() => this.IsBusy);
        }

    }
}
