/*
 * Code-behind for a plain WPF Window; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for DeviceHistoryView.xaml
    /// </summary>
    public partial class DeviceHistoryView : Window
        {
        public DeviceHistoryView()
            {
            InitializeComponent();
            }
        }
    }
