using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using GalaSoft.MvvmLight.CommandWpf;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard
{
    /// <summary>
    /// Base of a screen made of steps: the steps, the current step, GoTo (moves to the step given
    /// as parameter, if it belongs to the wizard and is not disabled) and the Finish command that
    /// the derived wizard sets, enabled by CanFinish.
    /// </summary>
    public abstract class WizardViewModel : ViewModel
    {
        private ObservableCollection<WizardStepViewModel> steps = new ObservableCollection<WizardStepViewModel>();
        private WizardStepViewModel currentStep;
        private ICommand finish;

        protected WizardViewModel()
        {
            GoTo = new RelayCommand<WizardStepViewModel>(
                step => CurrentStep = step,
                step => step != null && Steps.Contains(step) && !step.IsDisabled);
        }

        public ObservableCollection<WizardStepViewModel> Steps
        {
            get { return steps; }
            set
            {
                if (steps == value) return;
                steps = value;
                RaisePropertyChanged(() => Steps);
            }
        }

        public WizardStepViewModel CurrentStep
        {
            get { return currentStep; }
            set
            {
                if (currentStep == value) return;
                currentStep = value;
                RaisePropertyChanged(() => CurrentStep);
            }
        }

        public ICommand GoTo { get; protected set; }

        public ICommand Finish
        {
            get { return finish; }
            set
            {
                if (finish == value) return;
                finish = value;
                RaisePropertyChanged(() => Finish);
            }
        }

        public virtual bool CanFinish => Steps.All(s => s.IsValid);
    }
}
