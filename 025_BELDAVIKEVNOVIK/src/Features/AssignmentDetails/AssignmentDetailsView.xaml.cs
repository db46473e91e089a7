/*
 * Code-behind for a MahApps Metro window; its constructor only loads the markup-defined interface
 * through InitializeComponent.
 */
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.AssignmentDetails {
    /// <summary>
    /// Interaction logic for AssignmentDetailsView.xaml
    /// </summary>
    public partial class AssignmentDetailsView : MetroWindow {
        public AssignmentDetailsView() {
            InitializeComponent();
        }
    }
}
