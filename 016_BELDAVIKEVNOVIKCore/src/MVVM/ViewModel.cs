/*
 * Base view model that gives each screen a title, busy and enable flags, a container of Rx
 * subscriptions disposed on cleanup, and a close command routed through the window manager. The
 * constructor sets a translated busy text, creates the container, resolves a logger from the
 * service locator and builds the commands, so the locator must be configured before any view model
 * is created. Views report loading and unloading through NotifyLoaded and NotifyUnloaded, which
 * call the virtual hooks that subclasses override.
 */
using Castle.Core.Logging;
using BELDAVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Extensions;
using BELDAVIK.WPF.Core;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities;
using DSMUtilities.Localization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Core.MVVM
{
    public abstract class ViewModel : ViewModelBase, IViewModel
    {
        /// <summary>
        /// Resolved once per instance in the constructor; subclasses use it directly.
        /// </summary>
        protected ILogger Logger;

        private string title;
        private bool isDisabled;
        private bool isReadOnly;
        private bool isBusy;
        private string busyMessage;
        private CompositeDisposable observables;
        /// <summary>
        /// Starts false, but InitCommands sets it to true during construction, so views can close
        /// unless a subclass turns it off.
        /// </summary>
        private bool _CanCloseView = false;
        private ICommand _CloseView;


        protected ViewModel()
        {
            // Uses the translation lookup so the text follows the active localization; subclasses
            // can overwrite it before setting IsBusy.
            BusyMessage = TranslationSupport.GetText("COMMON_LOADING");
            Observables = new CompositeDisposable();
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
            InitCommands();
        }

        private void InitCommands()
        {
            CanCloseView = true;
            // The can-execute delegate reads CanCloseView each time the command is queried, so
            // changing that flag alone enables or disables closing.
            CloseView = new RelayCommand(() => { WPFWindowManager.Instance.CloseWindow(this); }, () => { return CanCloseView; });
        }
        #region INotifies

        public virtual string Title
        {
            get { return title; }

            set
            {
                // Ordinal comparison means a change in letter case alone still raises a
                // notification.
                if (!string.Equals(title, value, StringComparison.Ordinal))
                {
                    title = value;
                    RaisePropertyChanged();
                }
            }
        }

        public virtual bool IsDisabled
        {
            get { return isDisabled; }
            set
            {
                if (!Equals(isDisabled, value))
                {
                    isDisabled = value;
                    RaisePropertyChanged(() => IsDisabled);
                }
            }
        }

        public virtual bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (!Equals(isReadOnly, value))
                {
                    isReadOnly = value;
                    RaisePropertyChanged(() => IsReadOnly);
                }
            }
        }

        public virtual bool IsBusy
        {
            get { return isBusy; }
            set
            {
                if (!Equals(isBusy, value))
                {
                    isBusy = value;
                    this.RaisePropertyChanged(() => IsBusy);
                }
            }
        }

        public string BusyMessage
        {
            get { return busyMessage; }
            set
            {
                if (!string.Equals(busyMessage, value, StringComparison.Ordinal))
                {
                    busyMessage = value;
                    RaisePropertyChanged(() => BusyMessage);
                }
            }
        }

        protected CompositeDisposable Observables
        {
            get { return observables; }
            set
            {
                // Reference comparison: assigning the same container again raises no notification.
                if (observables == value) return;
                observables = value;
                RaisePropertyChanged(() => this.Observables);
            }
        }

        #endregion

        #region CefViewmodel implementation

        public void NotifyLoaded()
        {
            OnViewLoaded();
        }

        public void NotifyUnloaded()
        {
            OnViewUnloaded();
        }

        protected virtual void OnViewLoaded()
        { }

        protected virtual void OnViewUnloaded()
        { }

        #endregion

        protected virtual void AsyncExceptionOccurred(object sender, EventArgs<Exception> e)
        {
            // The session close is started asynchronously with no callback, so logging and closing
            // the window continue without waiting for it or seeing its result.
            Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession(), null, null);
            Logger.Error("Error during asynchronous processing in ViewModel with title: " + this.Title, e.Argument);
            // Close viewmodel
            WPFWindowManager.Instance.CloseWindowOnError(this, null);
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Disposing the container disposes every subscription added to it; the check stops a
            // second Cleanup from repeating the work.
            if (!Observables.IsDisposed)
            {
                Observables.Dispose();
            }
        }

        /// <summary>
        /// Get the propertyinfos by searching with an attribute
        /// </summary>
        /// <param name="attribute"></param>
        public void UpdatePropertiesWithAttribute(Type attribute)
        {
            // Attributes are looked up with inheritance on, and every public property carrying one
            // raises its own change notification.
            foreach (PropertyInfo prop in this.GetType().GetProperties().Where(x => x.GetCustomAttributes(attribute, true).Any()))
            {
                RaisePropertyChanged(prop.Name);
            }
        }

        public void TriggerPropertyChanged(string propertyName = "")
        {
            // An empty name, the default, tells WPF bindings that all properties changed.
            RaisePropertyChanged(propertyName);
        }

        public virtual bool CanCloseView
        {
            get { return _CanCloseView; }
            set
            {
                if (!Equals(_CanCloseView, value))
                {
                    _CanCloseView = value;
                    RaisePropertyChanged(() => CanCloseView);
                }
            }
        }

        /// <summary>
        /// Close command
        /// </summary>
        public virtual ICommand CloseView
        {
            get { return _CloseView; }
            set
            {
                if (_CloseView == value)
                    return;

                _CloseView = value;
                RaisePropertyChanged(() => CloseView);
            }
        }
    }
}
