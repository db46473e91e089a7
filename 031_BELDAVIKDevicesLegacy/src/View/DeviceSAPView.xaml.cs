/*
 * Code-behind for a DSMWPFWindowBase window; the constructor just loads the XAML through
 * InitializeComponent.
 */
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for DeviceSAPView.xaml
    /// </summary>
    public partial class DeviceSAPView : DSMWPFWindowBase
        {
        public DeviceSAPView()
            {
            InitializeComponent();
            }
        }
    }
