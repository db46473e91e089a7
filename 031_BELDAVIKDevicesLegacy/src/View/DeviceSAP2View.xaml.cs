/*
 * Code-behind for a window derived from DSMWPFWindowBase; construction only loads its markup via
 * InitializeComponent.
 */
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for DeviceSAP2View.xaml
    /// </summary>
    public partial class DeviceSAP2View : DSMWPFWindowBase
        {
        public DeviceSAP2View()
            {
            InitializeComponent();
            }
        }
    }
