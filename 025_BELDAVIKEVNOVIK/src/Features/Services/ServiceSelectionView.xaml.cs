/*
 * Code-behind for a MahApps MetroWindow whose constructor only loads the layout defined in its
 * XAML.
 */
using System.Windows.Controls;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.Services
{
    /// <summary>
    /// Interaction logic for ServiceSelectionView.xaml
    /// </summary>
    public partial class ServiceSelectionView : MetroWindow
    {
        public ServiceSelectionView()
        {
            InitializeComponent();
        }
    }
}
