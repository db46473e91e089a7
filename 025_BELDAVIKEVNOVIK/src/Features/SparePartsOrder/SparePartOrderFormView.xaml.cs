/*
 * Code-behind for the spare part order form, a MahApps MetroWindow whose constructor only loads
 * the layout defined in XAML. The code adds no behaviour of its own beyond that.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Ink;
using System.Windows.Media.Animation;
using DSMUtilities;
using System.Reactive.Concurrency;
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    /// <summary>
    /// Interaction logic for SparePartOrderFormView.xaml
    /// </summary>
    public partial class SparePartOrderFormView : MetroWindow
    {
        #region Constructor
        /// <summary>
        /// Default constructor for SparePartOrderFormView
        /// </summary>
        public SparePartOrderFormView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
