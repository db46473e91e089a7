using BELDAVIK.Leads.Interface;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Leads.ViewModel
{
    /// <summary>
    /// The view model for a lead: test-sample leads (type code TESTSAMPLE) get the test-sample
    /// wizard, every other type the general lead wizard.
    /// </summary>
    public static class LeadViewModelFactory
    {
        public static ILeadViewModel Create(ISalesLead lead, bool editMode)
        {
            if (lead.Type?.Code == "TESTSAMPLE")
                return new TestSampleLeadWizardViewModel(lead, editMode);
            return new LeadWizardViewModel(lead, editMode);
        }
    }
}
