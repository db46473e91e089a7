/*
 * Tracks edits on the view model: when a property marked with TrackChangesAttribute raises
 * PropertyChanged while tracking is on, IsChanged becomes true and IsChangedUpdated reports that
 * property's name. View models link through the Add and Remove listener methods, so a child's
 * change notice and its tracking on or off switch pass up to every listener, each forwarding them
 * again. StopTrackingChanges also resets IsChanged, and ErrorOccurred calls it, so a validation
 * error halts tracking. TrackChangesEventArgs carries the new tracking state between linked
 * models.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core.Attributes;

namespace BELDAVIK.WPF.Core
{
    public class DSMDataViewModel : DSMBaseViewModel, IChangeTracking
    {
        #region Public Properties
        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// The handler is attached before any property is set, and tracking starts on; a model
        /// built with no argument is read-only.
        /// </summary>
        public DSMDataViewModel(bool isReadOnly = true)
        {
            PropertyChanged += DSMDataViewModel_PropertyChanged;
            _isReadOnly = isReadOnly;
            _trackChanges = true;
        }

        #endregion

        #region Events
        protected delegate void ChangedEventHandler(object sender, EventArgs<string> e);


        protected event ChangedEventHandler IsChangedUpdated;

        #endregion

        #region Public Methods
        /// <summary>
        /// Errors occurred.
        /// </summary>
        public override void ErrorOccurred()
        {
            StopTrackingChanges();
        }

        private void DSMDataViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // The property is looked up on the sender's runtime type by the name in the event, so
            // attributes declared on derived classes are found.
            var property = sender.GetType().GetProperty(e.PropertyName);
            if (property != null && property.GetCustomAttributes(typeof(TrackChangesAttribute), true).Length > 0 && _trackChanges)
            {
                // IsChanged stays true once set; only StopTrackingChanges resets it.
                IsChanged = true;
                RaisePropertyChanged(() => IsChanged);
                InvokeIsChangedUpdated(new EventArgs<string>(property.Name));
            }
        }

        /// <summary>
        /// Raises the is changed updated.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs{System.String}" /> instance containing the event data.</param>
        protected void InvokeIsChangedUpdated(EventArgs<string> e)
        {
            ChangedEventHandler handler = IsChangedUpdated;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Adds the is changed listener.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public virtual void AddIsChangedListener(DSMDataViewModel viewModel)
        {
            // Subscribes the given model to this one, so the given model hears about this one's
            // changes, not the reverse.
            IsChangedUpdated += viewModel.NotifyIsChangedUpdated;
        }


        /// <summary>
        /// Removes the is changed listener.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void RemoveIsChangedListener(DSMDataViewModel viewModel)
        {
            IsChangedUpdated -= viewModel.NotifyIsChangedUpdated;
        }

        /// <summary>
        /// Only raises the IsChanged notification and forwards the event with the original property
        /// name; this model's own IsChanged value is not changed here.
        /// </summary>
        protected virtual void NotifyIsChangedUpdated(object sender, EventArgs<string> e)
        {
            RaisePropertyChanged(() => IsChanged);
            InvokeIsChangedUpdated(e);
        }

        #endregion

        #region IChangeTracking Members

        public void AcceptChanges()
        {
        }

        public void StartTrackingChanges()
        {
            _trackChanges = true;
            InvokeTrackChangesUpdated(new TrackChangesEventArgs
                                          {
                                              TrackChanges = _trackChanges
                                          });
        }

        /// <summary>
        /// Resetting IsChanged and sending an empty property name tells listeners the tracked state
        /// was cleared.
        /// </summary>
        public void StopTrackingChanges()
        {
            _trackChanges = false;
            IsChanged = false;
            InvokeIsChangedUpdated(new EventArgs<string>(string.Empty));
            InvokeTrackChangesUpdated(new TrackChangesEventArgs
            {
                TrackChanges = _trackChanges
            });
        }

        public virtual bool IsChanged { get; private set; }

        #endregion

        #region TrackChanges

        protected delegate void TrackChangesEventHandler(object sender, TrackChangesEventArgs e);

        protected event TrackChangesEventHandler TrackChangesUpdated;

        protected void InvokeTrackChangesUpdated(TrackChangesEventArgs e)
        {
            TrackChangesEventHandler handler = TrackChangesUpdated;
            if (handler != null) handler(this, e);
        }

        public virtual void AddTrackChangesListener(DSMDataViewModel viewModel)
        {
            TrackChangesUpdated += viewModel.NotifyTrackChangesUpdated;
        }

        public virtual void RemoveTrackChangesListener(DSMDataViewModel viewModel)
        {
            TrackChangesUpdated -= viewModel.NotifyTrackChangesUpdated;
        }

        /// <summary>
        /// Copies the sender's tracking state to this model, whose own Start or Stop call then
        /// passes it on to this model's listeners.
        /// </summary>
        private void NotifyTrackChangesUpdated(object sender, TrackChangesEventArgs e)
        {
            if (!e.TrackChanges)
            {
                StopTrackingChanges();
            }
            else
            {
                StartTrackingChanges();
            }
        }





        #endregion

        #region Data Members
        private readonly bool _isReadOnly;

        #endregion
        private bool _trackChanges;
    }

    /// <summary>
    /// Carries whether tracking is now on, so listeners can mirror the sender.
    /// </summary>
    public class TrackChangesEventArgs : EventArgs
    {
        public bool TrackChanges { get; set; }

        public TrackChangesEventArgs()
            : base()
        {

        }
    }
}
