/*
 * Code-behind of a resource dictionary whose DataGrid sorting handler replaces built-in column
 * sorting with the lookup view model's sort selection. It works like the popup window: a shared
 * last direction makes repeated clicks alternate, and the chosen direction picks the SortFunc item
 * described as "column direction". Here the event is only handled when the grid's DataContext is a
 * SparePartsLookupViewModel.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BELDAVIK.EVNOVIK.Model;
using ResourceDictionary = System.Windows.ResourceDictionary;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    public partial class SparePartsLookupView : ResourceDictionary
    {
        /// <summary>
        /// This field is shared by every grid that uses this dictionary instance and by all their
        /// columns, and it is null before the first sort.
        /// </summary>
        private string lastSort = null;

        private IList<string> directions = new List<string>()
        {
            "Ascending", "Descending"
        };


        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if ((sender as DataGrid)?.DataContext is SparePartsLookupViewModel viewModel)
            {
                var direction = e.Column.SortDirection?.ToString();

                if (string.IsNullOrEmpty(direction))
                {
                    direction = "Descending";
                }
                // If the column's direction equals the last applied one, the other entry of
                // directions is used. For example, Descending then becomes Ascending.
                if (lastSort == direction)
                {
                    direction = directions.FirstOrDefault(x => x != lastSort);
                }

                var column = e.Column.SortMemberPath;
                // If no item has this description, the selection is left unchanged.
                var sortContainer = viewModel.SortFunc.SortItems
                    .FirstOrDefault(x => x.Description == $"{column} {direction.ToString()}");

                if (sortContainer != null)
                {
                    viewModel.SortFunc.SelectedItem = sortContainer;
                }

                e.Column.SortDirection = direction == "Descending" ? ListSortDirection.Descending : ListSortDirection.Ascending;
                lastSort = e.Column.SortDirection.Value.ToString();

                // prevent sorting by DataGrid so the custom sorting in the view model is used
                e.Handled = true;
            }
        }
    }
}
