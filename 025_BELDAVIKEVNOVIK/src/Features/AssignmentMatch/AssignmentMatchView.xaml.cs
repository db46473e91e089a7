using System.Windows;
using MahApps.Metro.Controls;

// ReSharper disable once CheckNamespace

namespace BELDAVIK.EVNOVIK.Features.AssignmentMatch
{
    /// <summary>
    /// Interaction logic for AssignmentMatchView
    /// </summary>
    public partial class AssignmentMatchView : MetroWindow
    {
        /// <summary>
        /// This is a MetroWindow, so the XAML root must also be a MetroWindow or the partial class
        /// will not compile.
        /// </summary>
        public AssignmentMatchView()
        {
            InitializeComponent();
        }
    }
}
