/*
 * Runs as workflow step Order 3 after an assignment wizard completes. If sales leads can be used
 * and created, it first triggers an automatic customer-owned-parts lead when the assignment XML
 * calls for one. It then loads the leads for the assignment and offers a suggestion dialog. The
 * manual lead is created only when the user confirms that dialog.
 */
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.Leads.Util;
using BELDAVIK.Leads.View;
using BELDAVIK.WPF.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
using System.Linq;
using System.Windows;
using DSMUtilities;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class SalesLeadCreator : IWorkflowItem<AssignmentWizardViewModel>
    {
        public int Order => 3;

        public void Run(AssignmentWizardViewModel assignmentWizardViewModel)
        {
            // Stays false unless the dialog is shown, so skipping the outer block never creates a
            // lead.
            bool? leadResult = false;

            // AutoSalesLead if a part was required
            if (assignmentWizardViewModel.CanUseSalesLead && assignmentWizardViewModel.CanCreateSalesLead)
            {
                // Without assignment XML, the automatic parts lead check is skipped.
                if (assignmentWizardViewModel.Assignment.CSAXml != null)
                {
                    if (LeadParser.ShouldGenerateCustomerOwnedPartsLead(assignmentWizardViewModel.Assignment.CSAAssignmentIdentifier, assignmentWizardViewModel.Assignment.CSAXml))
                    {
                        assignmentWizardViewModel.CreateAutomaticSalesLead.Execute(null);
                    }
                }

                var proxy = Proxy.Current.Factory.CreateProxy<ISalesLeadProcess>();
                var leads = proxy.Call(x => x.GetByAssignmentNumber(assignmentWizardViewModel.Assignment.CSAAssignmentIdentifier));
                // The dialog appears only when every existing lead is a "COPARTSREPLACEMENT" lead,
                // which includes having no leads at all. For example, leads of types
                // COPARTSREPLACEMENT and REPAIR suppress it.
                if (!leads.Any(l => !l.Type.Code.Equals("COPARTSREPLACEMENT")))
                {
                    Window leadWin = new LeadSuggestView();
                    // Parents the dialog to the assignment wizard window so it is modal over it.
                    leadWin.Owner = WPFWindowManager.Instance.GetCurrentWindowFromView(EVNOVIKViewList.AssignmentWizard);
                    leadResult = leadWin.ShowDialog();
                }
            }
            // ShowDialog can return null, which counts as declining, the same as false.
            if (leadResult == true)
            {
                assignmentWizardViewModel.CreateSalesLead.Execute(null);
            }
        }
    }
}
