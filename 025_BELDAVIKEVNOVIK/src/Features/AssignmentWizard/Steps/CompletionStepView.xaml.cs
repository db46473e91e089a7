/*
 * Code-behind for a WPF user control whose content comes entirely from its paired XAML markup.
 */
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for CompletionStepView
    /// </summary>
    public partial class CompletionStepView : UserControl
    {
        public CompletionStepView()
        {
            InitializeComponent();
        }
    }
}
