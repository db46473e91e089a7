/*
 * Code-behind of a window whose layout InitializeComponent loads from XAML.
 */
using System.Windows;

namespace BELDAVIK.Leads.View
{
    public partial class TestSampleLeadWizardView : Window
    {
        public TestSampleLeadWizardView()
        {
            InitializeComponent();
        }
    }
}
