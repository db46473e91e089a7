/*
 * Declares what the search view model and window use from the customer selector: the two selection
 * events, the filter, the customer and device lists with their selected rows, the paging values
 * and commands, and the read-only switch.
 */
using BELDAVIK.WPF.Core.Prop;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public interface IIBaseSearchCustomerSelector
    {
        /// <summary>
        /// In IBaseSearchCustomerSelectorModel this fires in customer mode only, with an empty
        /// serial number. DeviceCustomerSelected fires in device mode only.
        /// </summary>
        event EventHandler<CustomerSelectedEventArgs> CustomerSelected;

        event EventHandler<CustomerSelectedEventArgs> DeviceCustomerSelected;

        bool IsCustomerSearch { get; }

        IBaseSearchFilterModel Filter { get; }

        ViewModelProperty<bool> LoadsData { get; }
        ViewModelProperty<IBaseCustomerDto> SelectedCustomer { get; }
        ObservableCollection<IBaseCustomerDto> Customers { get; }
        ViewModelProperty<IBaseCustomerDeviceDto> SelectedDeviceCustomer { get; }
        ObservableCollection<IBaseCustomerDeviceDto> Devices { get; }
        /// <summary>
        /// The view model sets this to true while a download runs, which locks the filter fields.
        /// </summary>
        bool IsReadonly { get; set; }
        ViewModelProperty<int> PagesCount { get; }
        ViewModelProperty<int> TotalItemsCount { get; }
        ViewModelProperty<int> CurrentPageIndex { get; }
        ViewModelProperty<int> ItemsPerPage { get; }
        bool OverSearchSize { get; set; }
        string OverSizeText { get; }

        ICommand NextPageCommand { get; }
        ICommand PrevPageCommand { get; }
        ICommand CancelSearchCommand { get; }
    }
}
