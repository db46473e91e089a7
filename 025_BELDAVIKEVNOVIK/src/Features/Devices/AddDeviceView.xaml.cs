/*
 * Keeps an AddDeviceViewModel's DevicesToAdd and DevicesToRemove collections in step with the rows
 * selected in two data grids, and replaces the lookup grid's sorting. Each SelectionChanged
 * handler passes its grid's selection change to Follow, but only when DataContext is that view
 * model. The Sorting handler attached in the constructor is detached again in OnClosing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IDevice = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice;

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
            // Marking the event handled stops the DataGrid's built-in sort, so only the column's
            // SortDirection changes. Any direction other than Ascending, including null for an
            // unsorted column, becomes Ascending, and Ascending becomes Descending.
            e.Handled = true;
            column.SortDirection = column.SortDirection != System.ComponentModel.ListSortDirection.Ascending
                ? System.ComponentModel.ListSortDirection.Ascending
                : System.ComponentModel.ListSortDirection.Descending;

        }

        /// <summary>
        /// The rows picked in the search results are the devices AssignDevices adds.
        /// </summary>
        private void LookupDatagridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is AddDeviceViewModel vm)
                Follow(vm.DevicesToAdd, e);
        }

        /// <summary>
        /// The rows picked in the assigned devices are the devices RemoveDevices takes out.
        /// </summary>
        private void AssignedDatagridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is AddDeviceViewModel vm)
                Follow(vm.DevicesToRemove, e);
        }

        /// <summary>
        /// Removing deselected rows before adding newly selected ones leaves the collection
        /// mirroring the grid's selection. Each item is cast to IDevice, so a row of another type
        /// throws InvalidCastException.
        /// </summary>
        private static void Follow(ICollection<IDevice> devices, SelectionChangedEventArgs e)
        {
            foreach (IDevice device in e.RemovedItems)
                devices.Remove(device);
            foreach (IDevice device in e.AddedItems)
                devices.Add(device);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            LookupDatagrid.Sorting -= SortHandler;
        }
    }
}
