/*
 * Code-behind for a WPF UserControl; the constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for DeviceTabView.xaml
    /// </summary>
    public partial class DeviceTabView : UserControl
        {
        public DeviceTabView()
            {
            InitializeComponent();
            }
        }
    }
