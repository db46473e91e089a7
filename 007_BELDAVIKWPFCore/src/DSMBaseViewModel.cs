/*
 * Gives view models a shared busy state that bound views can show. SetBusy turns on the indicator
 * with a message, and SetIdle turns it off. Both raise change notifications. The constructor
 * starts idle and gets a logger from the global service locator, so the locator must be set up
 * before any instance is created.
 */
using System.Windows;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.WPF.Core
{
    public class DSMBaseViewModel : BaseViewModel
    {
        public DSMBaseViewModel()
        {
            IsBusy = Visibility.Collapsed;
            _translations = new TranslationDictionary();
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
        }

        /// <summary>
        /// Holds the busy state as a Visibility for direct binding, while Busy holds the same state
        /// as a bool.
        /// </summary>
        public Visibility IsBusy { get; private set; }
        public bool Busy { get; private set; }
        public string BusyMessage { get; private set; }
        protected readonly ILogger Logger;
        private readonly TranslationDictionary _translations;

        public void SetBusy()
        {
            this.SetBusy(_translations["COMMON_LOADING"]);
        }

        public void SetBusy(string message)
        {
            IsBusy = Visibility.Visible;
            Busy = true;
            BusyMessage = message;
            RaisePropertyChanged(() => IsBusy);
            RaisePropertyChanged(() => Busy);
            RaisePropertyChanged(() => BusyMessage);
        }

        /// <summary>
        /// BusyMessage is not cleared here, so the last message stays until the next SetBusy call.
        /// </summary>
        public void SetIdle()
        {
            IsBusy = Visibility.Collapsed;
            Busy = false;
            RaisePropertyChanged(() => IsBusy);
            RaisePropertyChanged(() => Busy);
        }
    }
}
