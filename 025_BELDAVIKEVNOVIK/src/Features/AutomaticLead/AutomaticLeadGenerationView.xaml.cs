/*
 * Code-behind for a MahApps MetroWindow. Everything the window shows comes from its XAML markup.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.AutomaticLead
{
    /// <summary>
    /// Interaction logic for AutomaticLeadGenerationView.xaml
    /// </summary>
    public partial class AutomaticLeadGenerationView : MetroWindow
    {
        public AutomaticLeadGenerationView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
