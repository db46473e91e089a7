using System;
using BELDAVIK.WPF.Core;

namespace DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel
{
    /// <summary>
    /// One screen of the multi-document wizard. The wizard lets the user go on once the screen reports
    /// itself completed, and listens to ScreenCompletedChanged to refresh its navigation.
    /// </summary>
    public abstract class WizardBaseScreen : DSMBaseViewModel
    {
        private bool _screenCompleted;

        public bool ScreenCompleted
        {
            get => _screenCompleted;
            protected set
            {
                _screenCompleted = value;
                RaisePropertyChanged(nameof(ScreenCompleted));
                ScreenCompletedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ScreenCompletedChanged;
    }
}
