/*
 * Abstract base for placeholder view models: derived types implement Notify, and setting IsValid
 * also raises its change notification.
 */
namespace DocGenerator.Core.ViewModels.Templates
{
    public abstract class ContentPlaceHolderViewModel : ValidatedBaseViewModel
    {
        public abstract void Notify();

        public override bool IsValid
        {
            get { return base.IsValid; }
            set
            {
                base.IsValid = value;
                this.RaisePropertyChanged(() => this.IsValid);
            }
        }
    }
}
