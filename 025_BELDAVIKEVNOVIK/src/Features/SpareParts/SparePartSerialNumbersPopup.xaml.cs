/*
 * Code-behind for a WPF window that only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    /// <summary>
    /// Interaction logic for SparePartSerialNumbersPopup.xaml
    /// </summary>
    public partial class SparePartSerialNumbersPopup : Window
    {
        public SparePartSerialNumbersPopup()
        {
            InitializeComponent();
        }
    }
}
