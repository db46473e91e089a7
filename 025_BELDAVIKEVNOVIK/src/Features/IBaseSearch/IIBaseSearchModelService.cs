/*
 * Contract for the IBase search entry point: availability refresh and check, the command that
 * shows the search, and view-model creation guarded by CanCreateModel with a change event. It also
 * carries a customer-search flag.
 */
using System;
using BELDAVIK.Core.MVVM;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch
{
    public interface IIBaseSearchModelService
    {
        void RefreshIBaseSearchAvailability();
        bool CanSearchIBase();
        ICommand ShowIBaseSearchCommand { get; }
        ViewModel CreateModel();
        bool CanCreateModel();
        event EventHandler CanCreateModelChanged;
        bool IsCustomerSearch { get; set; }
    }
}
