/*
 * Code-behind for a WPF user control; its constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    ///     Interaction logic for SummaryStepView.xaml
    /// </summary>
    public partial class SummaryStepView : UserControl
    {
        public SummaryStepView()
        {
            InitializeComponent();
        }
    }
}
