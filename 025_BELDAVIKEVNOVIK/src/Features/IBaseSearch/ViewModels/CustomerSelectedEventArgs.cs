/*
 * Carries the location number, name and serial number of a chosen row from the selector to the
 * search view model. Customer selections send an empty serial number, and a cleared selection
 * sends nulls.
 */
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class CustomerSelectedEventArgs : EventArgs
    {
        public string CustomerLocationNumber { get; }

        public string CustomerName { get; }

        public string SerialNumber { get; }

        public CustomerSelectedEventArgs(string customerLocationNumber, string customerName, string serialNumber)
        {
            CustomerLocationNumber = customerLocationNumber;
            CustomerName = customerName;
            SerialNumber = serialNumber;
        }
    }
}
