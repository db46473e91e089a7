using System.Windows;
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.Devices
{
    /// <summary>
    /// Interaction logic for AddDeviceView.xaml
    /// </summary>
    public partial class AddDeviceView
    {
        public AddDeviceView()
        {
            InitializeComponent();
            LookupDatagrid.Sorting += SortHandler;
        }

        private void SortHandler(object sender, DataGridSortingEventArgs e)
        {
            var column = e.Column;
            // Marking the event handled skips the grid's built-in sort; only the header arrow
            // flips between ascending and descending, and any reordering must happen elsewhere.
            e.Handled = true;
            column.SortDirection = column.SortDirection != System.ComponentModel.ListSortDirection.Ascending
                ? System.ComponentModel.ListSortDirection.Ascending
                : System.ComponentModel.ListSortDirection.Descending;

        }

        /// <summary>
        /// Detaches the sort handler when the window closes. base.OnClosing is not called, so
        /// Closing subscribers are not raised from here.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            LookupDatagrid.Sorting -= SortHandler;
        }
    }
}
