/*
 * Code-behind for a window derived from DSMWPFWindowBase; construction only loads its markup via
 * InitializeComponent.
 */
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for DeviceView.xaml
    /// </summary>
    public partial class DeviceView : DSMWPFWindowBase
        {
        public DeviceView()
            {
            InitializeComponent();            
            }       
        }
    }
