/*
 * Code-behind for the device grid view that replaces the DataGrid's own column sorting with a
 * handler that only flips the clicked column's sort arrow.
 */
using System.Collections.Generic;
using BELDAVIK.Devices.Features.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;


namespace BELDAVIK.Devices.Features.List
{
    /// <summary>
    /// Interaction logic for DeviceSelectionView.xaml
    /// </summary>
    public partial class DeviceSelectionView
    {
        public DeviceSelectionView()
        {
            InitializeComponent();

            DevicesGrid.Sorting += SortHandler;
        }

        private void SortHandler(object sender, DataGridSortingEventArgs e)
        {
            var col = e.Column;
            // Marking the event handled stops the DataGrid from sorting its rows itself. A column
            // with no direction or with Descending becomes Ascending, and Ascending becomes
            // Descending.
            e.Handled = true;
            col.SortDirection =
                col.SortDirection == System.ComponentModel.ListSortDirection.Ascending ?
                    System.ComponentModel.ListSortDirection.Descending :
                    System.ComponentModel.ListSortDirection.Ascending;
        }
    }
}
