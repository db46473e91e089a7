/*
 * Code-behind for a MahApps Metro window; all of its content is declared in XAML.
 */
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard
{
    /// <summary>
    /// Interaction logic for AssignmentWizardView.xaml
    /// </summary>
    public partial class AssignmentWizardView : MetroWindow
    {
        public AssignmentWizardView()
        {
            // Builds the window content declared in XAML.
            InitializeComponent();
        }
    }
}
