/*
 * Lists spare-parts orders fetched through a service proxy and lets the user filter, open or
 * cancel them. OrdersList holds the loaded set. VisibleOrders is not stored but is rebuilt by
 * FilterOrders on every read, which applies each non-empty filter and sorts newest first. Each
 * filter setter raises VisibleOrders so bindings re-read the filtered list. LoadOrders starts the
 * fetch and OrdersLoaded replaces the list with the result; cancelling an order marks it, sends
 * the update and reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.Core.Extensions;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Attributes;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;

namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    public class TrackingListViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Captured in the constructor and used by LoadOrders; CancelOrder goes through
        /// Proxy.Current.Factory directly instead.
        /// </summary>
        protected IProxyFactory Factory;
        private IList<ISparePartsOrder> _ordersList;
        private ICommand _showOrderForm;
        private ICommand _cancelOrder;
        private ISparePartsOrder _selectedOrder;

        /// <summary>
        /// The translated text is looked up again on each read.
        /// </summary>
        public string NotMatchedTooltip
        {
            get
            {
                return TranslationSupport.GetText("BLANK_ORDER_MATCH");
            }
        }

        public string SendErrorTooltip
        {
            get
            {
                return TranslationSupport.GetText("PART_ORDER_PROCESSING_ERROR_TOOLTIP");
            }
        }

        /// <summary>
        /// Private, so views reach orders only through VisibleOrders; replacing the list raises
        /// VisibleOrders to refresh the filtered view.
        /// </summary>
        private IList<ISparePartsOrder> OrdersList
        {
            get
            {
                return _ordersList;
            }
            set
            {
                if (_ordersList == value)
                {
                    return;
                }
                _ordersList = value;
                RaisePropertyChanged("VisibleOrders");
                RaisePropertyChanged("OrdersList");
            }
        }

        /// <summary>
        /// Returns a new collection on every get, so each change notification gives the view a
        /// fresh list, and edits made to a returned collection are not kept.
        /// </summary>
        public ObservableCollection<ISparePartsOrder> VisibleOrders
        {
            get
            {
                return FilterOrders();
            }
        }

        public ICommand ShowOrderForm
        {
            get
            {
                return _showOrderForm;
            }
            set
            {
                if (_showOrderForm == value)
                {
                    return;
                }
                _showOrderForm = value;
                RaisePropertyChanged("ShowOrderForm");
            }
        }

        public ICommand CancelOrder
        {
            get
            {
                return _cancelOrder;
            }
            set
            {
                if (_cancelOrder == value)
                {
                    return;
                }
                _cancelOrder = value;
                RaisePropertyChanged("CancelOrder");
            }
        }

        public ISparePartsOrder SelectedOrder
        {
            get
            {
                return _selectedOrder;
            }
            set
            {
                if (_selectedOrder == value)
                {
                    return;
                }
                _selectedOrder = value;
                RaisePropertyChanged("SelectedOrder");
                RaisePropertyChanged(() => SelectedOrder);
            }
        }

        /// <summary>
        /// Filters are chained, so an order must pass every active one. Each test is a
        /// case-insensitive prefix match except tracking number. For example, with
        /// FilterAssigmentId "ab" and FilterShipPartsTo "north", an order passes only if its
        /// AssigmentId starts with "AB" in any case and its ShipPartsTo description starts with
        /// "North" in any case.
        /// </summary>
        public ObservableCollection<ISparePartsOrder> FilterOrders()
        {
            IEnumerable<ISparePartsOrder> orders = OrdersList;

            // Null or empty filter text means no filtering on that field.
            if (!string.IsNullOrEmpty(_filterAssigmentId))
            {
                orders = orders.Where(x => x.AssigmentId.StartsWith(_filterAssigmentId, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterCustomerLocationNumber))
            {
                // Orders with no location number are dropped whenever this filter is active.
                orders = orders.Where(x => x.CustomerLocationNumber != null && x.CustomerLocationNumber.StartsWith(_filterCustomerLocationNumber, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterShipPartsTo))
            {
                orders = orders.Where(x => x.ShipPartsTo != null && x.ShipPartsTo.Description.StartsWith(_filterShipPartsTo, StringComparison.InvariantCultureIgnoreCase));
            }

            // Keeps an order when any of its spare parts has any tracking number starting with the
            // text; this StartsWith overload is culture-sensitive and case-sensitive.
            if (!string.IsNullOrEmpty(_filterTrackingNumber))
            {
                orders = orders.Where(x => x.SpareParts.Count(h => h.TrackingNumbers.Count(rh => rh.TrackingNumber.StartsWith(_filterTrackingNumber)) > 0) > 0);
            }

            // Compares the calendar day only, so a filter of 5 March at 14:00 still keeps an order
            // created on 5 March at 08:30.
            if (_filterCreatedDate.HasValue)
            {
                orders = orders.Where(x => x.CreatedDate.Day == _filterCreatedDate.Value.Day
                                                && x.CreatedDate.Month == _filterCreatedDate.Value.Month
                                                && x.CreatedDate.Year == _filterCreatedDate.Value.Year);
            }

            // Sorted again here, so the result is newest first whatever order OrdersList holds.
            return orders.OrderByDescending(x => x.CreatedDate).ToObservableCollection();
        }

        /// <summary>
        /// Text made only of spaces counts as a filter here, and any date counts; the clear command
        /// uses this as its can-execute.
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                return !string.IsNullOrEmpty(_filterAssigmentId) ||
                       !string.IsNullOrEmpty(_filterShipPartsTo) ||
                       _filterCreatedDate != null ||
                       !string.IsNullOrEmpty(_filterCustomerLocationNumber) ||
                       !string.IsNullOrEmpty(_filterTrackingNumber);
            }
        }

        /// <summary>
        /// Unlike IsFiltered, text made only of whitespace does not count here, so a single space
        /// makes IsFiltered true but leaves this false.
        /// </summary>
        public bool FiltersEntered
        {
            get
            {
                return !string.IsNullOrWhiteSpace(FilterAssigmentId) || !string.IsNullOrWhiteSpace(FilterShipPartsTo) ||
                       !string.IsNullOrWhiteSpace(FilterCustomerLocationNumber) || !string.IsNullOrWhiteSpace(FilterTrackingNumber) ||
                       FilterCreatedDate != null;
            }
        }

        private string _filterAssigmentId;
        /// <summary>
        /// Marked with FilterProperty, the attribute the clear command passes to
        /// ClearAttachedAttributes and UpdatePropertiesWithAttribute.
        /// </summary>
        [FilterProperty]
        public string FilterAssigmentId
        {
            get
            {
                return _filterAssigmentId;
            }
            set
            {
                if (string.Equals(_filterAssigmentId, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Besides the list, notifies IsFiltered, FiltersEntered and the clear command
                // property so dependent bindings re-read them.
                _filterAssigmentId = value;
                RaisePropertyChanged("VisibleOrders");
                RaisePropertyChanged("IsFiltered");
                RaisePropertyChanged("ClearSalesLeadFiltersCommand");
                RaisePropertyChanged("FiltersEntered");
                RaisePropertyChanged("FilterAssigmentId");
                RaisePropertyChanged(() => VisibleOrders);
                RaisePropertyChanged(() => FiltersEntered);
            }
        }

        private string _filterShipPartsTo;
        [FilterProperty]
        public string FilterShipPartsTo
        {
            get
            {
                return _filterShipPartsTo;
            }
            set
            {
                if (string.Equals(_filterShipPartsTo, value, StringComparison.Ordinal))
                {
                    return;
                }
                _filterShipPartsTo = value;
                RaisePropertyChanged("VisibleOrders");
                RaisePropertyChanged("IsFiltered");
                RaisePropertyChanged("ClearSalesLeadFiltersCommand");
                RaisePropertyChanged("FiltersEntered");
                RaisePropertyChanged("FilterShipPartsTo");
                RaisePropertyChanged(() => VisibleOrders);
                RaisePropertyChanged(() => FiltersEntered);
            }
        }

        private string _filterCustomerLocationNumber;
        [FilterProperty]
        public string FilterCustomerLocationNumber
        {
            get
            {
                return _filterCustomerLocationNumber;
            }
            set
            {
                if (string.Equals(_filterCustomerLocationNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _filterCustomerLocationNumber = value;
                RaisePropertyChanged("VisibleOrders");
                RaisePropertyChanged("IsFiltered");
                RaisePropertyChanged("ClearSalesLeadFiltersCommand");
                RaisePropertyChanged("FiltersEntered");
                RaisePropertyChanged("FilterCustomerLocationNumber");
                RaisePropertyChanged(() => VisibleOrders);
                RaisePropertyChanged(() => FiltersEntered);
            }
        }

        private DateTime? _filterCreatedDate;
        [FilterProperty]
        public DateTime? FilterCreatedDate
        {
            get
            {
                return _filterCreatedDate;
            }
            set
            {
                if (Nullable.Equals(_filterCreatedDate, value))
                {
                    return;
                }
                // Notifies VisibleOrders and FiltersEntered so the list and the filter indicator
                // refresh for the new date.
                _filterCreatedDate = value;
                RaisePropertyChanged("FiltersEntered");
                RaisePropertyChanged("FilterCreatedDate");
                RaisePropertyChanged(() => VisibleOrders);
                RaisePropertyChanged(() => FiltersEntered);

            }
        }

        private string _filterTrackingNumber;
        [FilterProperty]
        public string FilterTrackingNumber
        {
            get
            {
                return _filterTrackingNumber;
            }
            set
            {
                // The comparison is ordinal, so changing only the case of the text still counts as
                // a change and refreshes the list.
                if (string.Equals(_filterTrackingNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _filterTrackingNumber = value;
                RaisePropertyChanged("VisibleOrders");
                RaisePropertyChanged("IsFiltered");
                RaisePropertyChanged("ClearSalesLeadFiltersCommand");
                RaisePropertyChanged("FiltersEntered");
                RaisePropertyChanged("FilterTrackingNumber");
                RaisePropertyChanged(() => VisibleOrders);
                RaisePropertyChanged(() => FiltersEntered);
            }
        }

        private ICommand _clearSalesLeadFiltersCommand;
        public ICommand ClearSalesLeadFiltersCommand
        {
            get
            {
                // Built once on first read and enabled only while IsFiltered is true. It passes
                // this instance to FilterPropertyAttribute.ClearAttachedAttributes, then updates
                // the properties carrying that attribute, then raises VisibleOrders.
                return _clearSalesLeadFiltersCommand ?? (_clearSalesLeadFiltersCommand = new DelegateCommand(
                    _ =>
                    {
                        FilterPropertyAttribute.ClearAttachedAttributes(this);
                        UpdatePropertiesWithAttribute(typeof(FilterPropertyAttribute));
                        RaisePropertyChanged(() => VisibleOrders);
                    }
                    , _ => IsFiltered));
            }
        }

        public TrackingListViewModel()
        {
            // Factory must be set before the LoadOrders call at the end of the constructor, which
            // uses it.
            Factory = Proxy.Current.Factory;
            // An empty list lets VisibleOrders be read before the first fetch returns.
            OrdersList = new List<ISparePartsOrder>();
            // Opens the selected order in a popup window, and is enabled only while an order is
            // selected.
            ShowOrderForm = new DelegateCommand(() =>
            {
                if (SelectedOrder != null)
                {
                    var svm = new SparePartOrderFormViewModel(SelectedOrder);
                    svm.CurrentViewModel = svm;
                    WPFWindowManager.Instance.ShowWindow(EVNOVIKViewList.SparePartsOrderPopup, svm, false, true, false);
                }
            }, () => SelectedOrder != null);
            // The order comes from the command parameter, not from SelectedOrder. The question is
            // asked even when the parameter is not an order. Only a Yes with a valid order marks
            // it cancelled, sends it through the proxy and reloads the list.
            CancelOrder = new DelegateCommand(selectedOrder =>
            {
                var orderToDelete = selectedOrder as ISparePartsOrder;

                var mbText = TranslationSupport.GetText("TRACKINGORDERS_CANCELORDER_QUESTION");
                var mbTitle = TranslationSupport.GetText("TRACKINGORDERS_CANCELORDER");
                if (Microsoft.Windows.Controls.MessageBox.Show(mbText, mbTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    if (orderToDelete != null)
                    {
                        orderToDelete.IsCancelled = true;
                        Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>()
                             .Call(x => x.AddUpdateSparePartsOrder(orderToDelete));
                        LoadOrders();
                    }
                }
            });
            LoadOrders();
        }

        public void LoadOrders()
        {
            // Clears the selection first, so ShowOrderForm, which depends on SelectedOrder, is
            // disabled while the list is replaced.
            SelectedOrder = null;
            // OrdersLoaded is passed as the callback that receives the fetched orders.
            Factory.CreateProxy<ISparePartsOrderProcess>()
                .BeginCall(x => x.GetUncanceledSparePartsOrders(), OrdersLoaded, null);
        }

        private void OrdersLoaded(IEnumerable<ISparePartsOrder> orders)
        {
            // A new list is assigned after clearing the old one; the new reference passes the
            // setter's equality check, so VisibleOrders is raised for the fresh data.
            OrdersList.Clear();
            OrdersList = orders.OrderByDescending(l => l.CreatedDate).ToList();
            RaisePropertyChanged(() => VisibleOrders);
        }
    }
}
