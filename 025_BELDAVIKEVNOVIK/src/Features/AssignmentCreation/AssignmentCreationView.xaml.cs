/*
 * Window code-behind whose constructor only loads the XAML-defined layout through
 * InitializeComponent before the window is used.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.CommandWpf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace BELDAVIK.EVNOVIK.Features.AssignmentCreation
{
    public partial class AssignmentCreationView : MetroWindow
    {
        public AssignmentCreationView()
        {
            InitializeComponent();
        }
    }
}
