using GalaSoft.MvvmLight;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Base of the assignment model classes: change notification (by name or by expression) and
    /// the IsChanged flag that the setters raise and the wizard clears after a save, and
    /// RefreshBindings after the record is saved.
    /// </summary>
    public abstract class ChangingObject : ObservableObject
    {
        private bool isChanged;

        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                if (isChanged == value)
                {
                    return;
                }

                isChanged = value;
                RaisePropertyChanged(nameof(IsChanged));
            }
        }

        /// <summary>Raises PropertyChanged for all properties, so bound views read them again.</summary>
        public void RefreshBindings()
        {
            RaisePropertyChanged(string.Empty);
        }
    }
}
