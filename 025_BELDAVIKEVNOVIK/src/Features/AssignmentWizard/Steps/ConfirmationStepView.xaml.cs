/*
 * WPF user control code-behind that adds no behaviour beyond loading its XAML content.
 */
using System.Windows.Controls;
namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for ConfirmationStepView
    /// </summary>
    public partial class ConfirmationStepView : UserControl
    {
        public ConfirmationStepView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
