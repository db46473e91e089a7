namespace BELDAVIK.WPF.Core.ViewModels.LegalVerification.Base
{
    /// <summary>
    /// One field of a legal-verification form: whether it must be filled, with the change tracking of the
    /// data view models (properties marked TrackChanges). ControlViewModel&lt;T&gt; adds the typed value.
    /// </summary>
    public abstract class ControlViewModel : DSMDataViewModel
    {
        private bool _required;

        protected ControlViewModel()
            : base(false)
        {
        }

        public bool Required
        {
            get { return _required; }
            set
            {
                if (_required == value) return;
                _required = value;
                RaisePropertyChanged(() => Required);
            }
        }
    }
}
