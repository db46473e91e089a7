/*
 * Provides a base view model whose state flags raise PropertyChanged only when a setter receives a
 * different value. It also bundles subscriptions in a CompositeDisposable that Dispose releases.
 * Derived classes add their own resources to Disposables and may override Dispose(bool),
 * IsDisabled and IsReadOnly.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace BELDAVIK.Core.MVVM
{
    public abstract class ViewModel : IViewModel, IDisposable, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// This default stays until a derived class sets Title through the protected setter.
        /// </summary>
        private string _title = "VM Title";
      
        private bool _isInView;

        private bool _isBusy;

        private bool _isDisabled;

        private bool _isReadOnly;

        private bool _isDisposed;

        #endregion


        public string Title
        {
            get { return _title; }
            protected set
            {
                // An equal value returns early, so no PropertyChanged is raised; OnPropertyChanged
                // gets "Title" from CallerMemberName.
                if (value == _title) {return;}
                _title = value;
                OnPropertyChanged();
            }
        }

        public bool IsInView
        {
            get { return _isInView; }
            set
            {
                if (value == _isInView) return;
                _isInView = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (value == _isBusy) return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IsDisabled
        {
            get { return _isDisabled; }
            set
            {
                if (value == _isDisabled) return;
                _isDisabled = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (value == _isReadOnly) return;
                _isReadOnly = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds disposables registered by derived classes or callers; Dispose() releases them
        /// first, before IsDisposed becomes true.
        /// </summary>
        public CompositeDisposable Disposables { get; } = new CompositeDisposable();

        public bool IsDisposed
        {
            get
            {
                return _isDisposed;
            }
            private set
            {
                if (value == _isDisposed) return;
                _isDisposed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only sets IsDisposed and announces it once, because a second call returns at the guard.
        /// An override can release its own resources and then call this base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.IsDisposed) { return; }
            IsDisposed = true;
        }

        public virtual void Dispose()
        {
            // Disposables is released first, so registered subscriptions end before the disposed
            // flag is set and announced.
            Disposables.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
