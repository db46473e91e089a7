/*
 * Code-behind for a draggable popup window that hands grid sorting to its view model. Each column
 * header click keeps the DataGrid from sorting by itself. Instead it picks the matching entry from
 * the view model's sort list and toggles the column's arrow. The last direction is remembered
 * across all columns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Features.SpareParts;

namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    /// <summary>
    /// Interaction logic for SparePartOrderFormPopup.xaml
    /// </summary>
    public partial class SparePartOrderFormPopup : Window
    {
        /// <summary>
        /// Holds the direction of the previous sort click, as "Ascending" or "Descending". It is
        /// shared by every column, so a click on a fresh column can be flipped by another column's
        /// direction.
        /// </summary>
        private string lastSort;
        private readonly IList<string> directions = new List<string> { "Ascending", "Descending" }; 
        public SparePartOrderFormPopup()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Event for handling sort on columns
        /// </summary>
        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            var viewmodel = dataGrid?.DataContext as SparePartsLookupViewModel;
            if (viewmodel != null)
            {
                string direction = e.Column.SortDirection?.ToString();
                // A column without a sort direction starts as "Descending".
                if (string.IsNullOrEmpty(direction))
                {
                    direction = "Descending";
                }
                // Repeating the last direction flips it. A column already shown Descending yields
                // "Descending", which equals lastSort, so it becomes "Ascending".
                if (lastSort == direction)
                {
                    direction = directions.FirstOrDefault(x => x != lastSort);
                }
                var column = e.Column.SortMemberPath;
                // Sort entries are matched by text, so member path "X" sorted "Ascending" needs an
                // entry described "X Ascending". With no match, the view model's selection stays
                // as it was, but the column arrow still changes.
                SortContainer curItem = viewmodel.SortFunc.SortItems.FirstOrDefault(x => x.Description == column + " " + direction);
                if (curItem != null)
                {
                    viewmodel.SortFunc.SelectedItem = curItem;
                }
                e.Column.SortDirection = direction == "Descending" ? ListSortDirection.Descending : ListSortDirection.Ascending;
                lastSort = e.Column.SortDirection.Value.ToString();
                // Marking the event handled stops the grid's own sorting and leaves the order to
                // the view model's selected sort.
                e.Handled = true;
            }
        }

        #endregion

        #region Override

        #region OnMouseLeftButtonDown

        /// <summary>
        /// When the left button has been pressed it is forwarded to the DragMove
        /// function. Then it is possible to move the window around the screen.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        #endregion

        #endregion
    }
}
