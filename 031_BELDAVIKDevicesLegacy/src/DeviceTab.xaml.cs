using System.Windows.Controls;

namespace BELDAVIK.Devices.Legacy
    {
    /// <summary>
    /// Interaction logic for DeviceTab.xaml
    /// </summary>
    public partial class DeviceTab : UserControl
        {
        public DeviceTab()
            {
            // InitializeComponent loads the XAML and assigns the named elements rootNode, BusyGrid
            // and BusyText; they are null until it has run.
            InitializeComponent();
            }
        }
    }
