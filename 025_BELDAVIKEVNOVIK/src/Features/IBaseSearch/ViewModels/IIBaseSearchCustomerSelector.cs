/*
 * Contract for a customer picker with separate customer and device-customer selection events, a
 * read-only flag, a filter model and an AssignEvents call.
 */
using System;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public interface IIBaseSearchCustomerSelector
    {
        event EventHandler<CustomerSelectedEventArgs> CustomerSelected;
        event EventHandler<CustomerSelectedEventArgs> DeviceCustomerSelected;

        bool IsReadonly { get; set; }
        IBaseSearchFilterModel Filter { get; }
        void AssignEvents();
    }
}
