using BELDAVIK.Leads.View;
using BELDAVIK.WPF.Navigation;

namespace BELDAVIK.Leads
{
    /// <summary>
    /// Navigation entries for the lead windows, each naming the view type to open.
    /// </summary>
    public class LeadViewList : ViewList
    {
        public static ViewList LeadWizardView => new ViewList { ViewName = typeof(LeadWizardView) };

        public static ViewList TestSampleLeadWizardView => new ViewList { ViewName = typeof(TestSampleLeadWizardView) };
    }
}
