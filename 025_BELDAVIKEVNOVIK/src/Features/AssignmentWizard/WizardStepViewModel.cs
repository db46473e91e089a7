using BELDAVIK.EVNOVIK.Core.MVVM;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard
{
    /// <summary>
    /// One step of the assignment wizard: a validated screen model that knows its wizard.
    /// </summary>
    public abstract class WizardStepViewModel : ValidatedViewModel
    {
        protected WizardStepViewModel()
        {
        }

        protected WizardStepViewModel(AssignmentWizardViewModel wizard)
        {
            Wizard = wizard;
        }

        public AssignmentWizardViewModel Wizard { get; set; }
    }
}
