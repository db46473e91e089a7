using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for DevicesStepView
    /// </summary>
    public partial class DevicesStepView : UserControl
    {
        /// <summary>
        /// Loads the device list layout; the maintenance-date filter lives in the markup.
        /// </summary>
        public DevicesStepView()
        {
            InitializeComponent();
        }
    }
}
