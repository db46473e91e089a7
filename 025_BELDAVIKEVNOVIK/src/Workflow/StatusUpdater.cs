/*
 * Workflow step with Order 1 that sets the assignment and confirmation statuses from reference
 * data when the assignment wizard finishes.
 */
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using DSMUtilities;
using System.Linq;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class StatusUpdater : IWorkflowItem<AssignmentWizardViewModel>
    {
        public int Order { get { return 1; } }


        public void Run(AssignmentWizardViewModel assignmentWizardViewModel)
        {
            // The first branch is taken only when there is no sold-to customer and no assignment
            // XML, and the two objects then get different statuses; otherwise both share one
            // status object. A code missing from the reference list yields null.
            if (assignmentWizardViewModel.Confirmation.SoldToCustomer == null && string.IsNullOrEmpty(assignmentWizardViewModel.Assignment.AssignmentXml))
            {
                assignmentWizardViewModel.Assignment.AssignmentStatus = ReferenceData.Instance.AssignmentStatuses.FirstOrDefault(x => x.Code == "M");
                assignmentWizardViewModel.Confirmation.Status = ReferenceData.Instance.AssignmentStatuses.FirstOrDefault(x => x.Code == "C");
            }
            else
            {
                assignmentWizardViewModel.Assignment.AssignmentStatus = ReferenceData.Instance.AssignmentStatuses.FirstOrDefault(x => x.Code == "C");
                assignmentWizardViewModel.Confirmation.Status = assignmentWizardViewModel.Assignment.AssignmentStatus;
            }
        }
    }
}
