/*
 * Code-behind for a WPF user control; all layout lives in the paired XAML.
 */
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for CoverLetterStepView
    /// </summary>
    public partial class CoverLetterStepView : UserControl
    {
        public CoverLetterStepView()
        {
            // Loads and connects the compiled markup, so it must run first.
            InitializeComponent();
        }
    }
}
