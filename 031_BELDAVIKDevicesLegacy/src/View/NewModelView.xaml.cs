/*
 * Code-behind for a DSMWPFWindowBase window; the constructor just loads the XAML through
 * InitializeComponent.
 */
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Legacy.View
    {
    /// <summary>
    /// Interaction logic for NewModelView.xaml
    /// </summary>
    public partial class NewModelView : DSMWPFWindowBase
        {
        public NewModelView()
            {
            InitializeComponent();
            }
        }
    }
