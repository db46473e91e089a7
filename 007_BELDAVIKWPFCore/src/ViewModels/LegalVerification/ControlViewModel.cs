/*
 * Gives a control view model a typed Value, so each derived control holds one value of its own
 * type, such as a date or a string.
 */
using System.Linq.Expressions;
using VALTEMEX.WPF.Core.Attributes;
using BELDAVIK.WPF.Core.ViewModels.LegalVerification.Base;

namespace BELDAVIK.WPF.Core.ViewModels.LegalVerification
{
    public abstract class ControlViewModel<T> : ControlViewModel
    {
        private T val;
        [TrackChanges]
        public virtual T Value
        {
            get { return val; }
            // There is no equality check, so every assignment raises the change notification, even
            // when the value is the same.
            set { val = value; RaisePropertyChanged(() => Value); }
        }
    }
}
