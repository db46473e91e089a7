/*
 * Code-behind for a window with a spare-part grid whose column clicks change the view model's sort
 * selection instead of using the grid's own sorting. Each click alternates the direction based on
 * the last applied one, selects the matching entry in SortFunc.SortItems and sets the column arrow
 * to match. The event is marked handled whatever the DataContext is.
 */
using BELDAVIK.EVNOVIK.Model;
using MahApps.Metro.Controls;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    /// <summary>
    /// Interaction logic for SparePartsLookPopup.xaml
    /// </summary>
    public partial class SparePartsLookPopup : MetroWindow
    {
        /// <summary>
        /// Name of the last applied direction, shared by all columns; it is null until the first
        /// sort.
        /// </summary>
        private string lastSort = null;

        private System.Collections.Generic.IList<string> directions = new System.Collections.Generic.List<string>()
        {
            "Ascending", "Descending"
        };

        public SparePartsLookPopup()
        {
            InitializeComponent();
        }

        private void SparePartsGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (this.DataContext is SparePartsLookupViewModel viewModel)
            {
                var direction = e.Column.SortDirection?.ToString();

                if (string.IsNullOrEmpty(direction))
                {
                    direction = "Descending";
                }

                // Trace for the first column clicked: its SortDirection is null, so the direction
                // becomes Descending. Next click: the column reports Descending, which equals
                // lastSort, so it flips to Ascending. Then it flips back to Descending.
                if (lastSort == direction)
                {
                    direction = directions.FirstOrDefault(x => x != lastSort);
                }

                var column = e.Column.SortMemberPath;
                // The sort item is matched by its description, for example "PartNumber Ascending".
                // If nothing matches, the current selection stays but the arrow is still set.
                var sortContainer = viewModel.SortFunc.SortItems
                    .FirstOrDefault(x => x.Description == $"{column} {direction.ToString()}");

                if (sortContainer != null)
                {
                    viewModel.SortFunc.SelectedItem = sortContainer;
                }

                e.Column.SortDirection = direction == "Descending" ? ListSortDirection.Descending : ListSortDirection.Ascending;
                lastSort = e.Column.SortDirection.Value.ToString();
            }

            // This is set outside the type check, so the grid never sorts itself, even without a
            // lookup view model.
            e.Handled = true;
        }
    }
}
