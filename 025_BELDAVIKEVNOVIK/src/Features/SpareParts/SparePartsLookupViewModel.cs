/*
 * Lets a user search, sort and page through spare parts and enter quantities for them, then either
 * add those parts to a parent spare-parts list or hand them to an order form. Filter edits go
 * through a throttle to the service, which fills its `All` cache. That cache is sorted, paged and
 * bound to `SearchResults` on the dispatcher. `TakenSpareParts` is the shared state: it holds
 * every part given a quantity across pages and filters, and it is read and written by the paging
 * pipeline, the item-change subscription and the commands. `ParentSparePartsViewModel` must be set
 * before `AddParts` runs, and `SparePartOrderViewModel` before `CheckoutOrder` runs.
 */
#region using directives

using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Features.SpareParts.Service;
using BELDAVIK.EVNOVIK.Features.SparePartsOrder;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Helper;
using DSMUtilities;
using DynamicData;
using DynamicData.Binding;
using GalaSoft.MvvmLight.CommandWpf;

#endregion

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    public class SparePartsLookupViewModel : ValidatedViewModel
    {
        readonly ReadOnlyObservableCollection<SparePart> _dbSpareParts;
        readonly IObservable<IChangeSet<SparePart, long>> _sparePartObs;
        readonly ISparePartService _sparePartService;

        string _header;
        string _languageCode;
        IEnumerable<SparePart> _parts;
        /// <summary>
        /// Read once at construction; `LastUpdateDate` uses it on every read.
        /// </summary>
        readonly string technicianId = Utilities.GetDsmUserName();

        public SparePartFilter Filter { get; } = new SparePartFilter();

        /// <summary>
        /// Starts at page 1 with 25 rows, the same values as the initial `PageRequest` the paging
        /// pipeline starts with.
        /// </summary>
        public PageParameterData PageParameters { get; } = new PageParameterData(1, 25);

        public SparePartsLookupViewModel()
        {
            // Runs first because the service needs the language code, which
            // `LanguageTwoLetterCode` fetches and caches on first access.
            _sparePartService = new SparePartService(LanguageTwoLetterCode);
            TakenSpareParts = new List<SparePart>();
            SortFunc = new SortParameterData();

            // Sorting
            IObservable<IComparer<SparePart>> sortComparer = SortFunc
                .WhenValueChanged(x => x.SelectedItem, true)
                .Select(p => p.Comparer)
                .ObserveOn(System.Windows.Threading.Dispatcher.CurrentDispatcher);

            // Handle search text changes
            Filter
                .WhenAnyPropertyChanged()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOnDispatcher()
                .Subscribe(async spFilter =>
                {
                    IsBusy = true;
                    // Saves the quantities entered on the current page into the cache before the
                    // service replaces the results.
                    AddPartsToCache();
                    try
                    {
                        await _sparePartService.FilterSpareParts(spFilter, TakenSpareParts);
                    }
                    catch (Exception)
                    { }
                    finally
                    {
                        // Runs whether the filter call succeeds or throws, so the busy flag never
                        // stays set.
                        IsBusy = false;
                    }
                });

            // paging
            // Set current page and page size as the "set" interface
            var pageRequester = PageParameters
                .WhenValueChanged(p => p.CurrentPage, true);

            // Page number and size are combined into one `PageRequest`. `DistinctUntilChanged`
            // drops repeats, and `Sample` passes on only the latest request in each 200 ms window,
            // so rapid paging sends a single request.
            var pageSizeChanger = PageParameters
                .WhenValueChanged(p => p.PageSize, true);

            // Convert the two set parameters to a Rx pagerequest object 
            var source = pageRequester
                .CombineLatest(pageSizeChanger, (page, size) => new PageRequest(page, size))
                .StartWith(new PageRequest(1, 25))
                .DistinctUntilChanged()
                .Sample(TimeSpan.FromMilliseconds(200));

            ShowPaging = true;

            // Create an observable
            _sparePartObs = _sparePartService.All.Connect()
                .Sort(sortComparer)
                .Page(source)
                .ObserveOnDispatcher()
                .Do(changes =>
                {
                    // Runs before the page's items reach `SearchResults`, saving quantities from
                    // the outgoing page. It also copies the response (total size and paging data)
                    // into `PageParameters`.
                    AddPartsToCache();
                    PageParameters.Update(changes.Response);

                    // For example, a `TotalSize` of 0 shows the empty-result state, 1000 or more
                    // sets `OverSearchSize`, and 999 sets neither.
                    SearchResultsEmpty = changes.Response.TotalSize == 0;
                    OverSearchSize = changes.Response.TotalSize >= 1000;

                    // Items arriving from the service carry no user input, so each non-removed
                    // item takes the quantity stored in the cache for its part number; this makes
                    // quantities reappear when a page is revisited.
                    changes.Where(c => c.Reason != ChangeReason.Remove).Select(c => c.Current).ToList().ForEach(g =>
                    {
                        SparePart sparePart = TakenSpareParts.FirstOrDefault(t => t.PartNumber == g.PartNumber);
                        if (sparePart != null)
                        {
                            g.QuantityTaken = sparePart.QuantityTaken;
                        }
                    });
                })
                .Bind(out _dbSpareParts, 25)
                .DisposeMany();
            // The pipeline does nothing until subscribed; the subscription is kept in
            // `Observables`.
            IDisposable subscription = _sparePartObs.Subscribe();

            Observables.Add(subscription);
            
            // Reacts to quantity edits in the visible results, but only for parts already in the
            // cache, matched by part number and customer-owned flag; parts not yet cached enter it
            // later through `AddPartsToCache`.
            SearchResults.OnCollectionItemPropertyChange(x => x.QuantityTaken)
                .Subscribe(x =>
                {
                    foreach (SparePart newSparePart in x.NewItems)
                    {
                        SparePart part = TakenSpareParts.FirstOrDefault(t => t.PartNumber == newSparePart.PartNumber && t.CustomerOwned == newSparePart.CustomerOwned);

                        if (part != null)
                        {
                            // Setting a quantity to zero or clearing it removes the part from the
                            // cache, so it is neither added nor ordered.
                            if (newSparePart.QuantityTaken.GetValueOrDefault() == 0)
                            {
                                TakenSpareParts.Remove(part);
                            }
                            else
                            {
                                // A cached entry can be the same object as the result item, in
                                // which case the values already match and nothing is assigned.
                                if (part.QuantityTaken != newSparePart.QuantityTaken)
                                {
                                    part.QuantityTaken = newSparePart.QuantityTaken;
                                }
                            }
                        }
                    }
                });

            AddParts = new RelayCommand(
                () =>
                {
                    // Hides the parent view, then flushes the visible quantities into the cache so
                    // parts edited on the current page are included.
                    ParentSparePartsViewModel.IsVisible = false;
                    AddPartsToCache();

                    foreach (SparePart sparePartTaken in TakenSpareParts)
                    {
                        SparePart sparePart = ParentSparePartsViewModel.SpareParts.FirstOrDefault(
                            x => x.PartNumber == sparePartTaken.PartNumber
                                 && x.CustomerOwned == sparePartTaken.CustomerOwned);

                        // A part is added as a new line when the parent has no matching line, or
                        // when the matching line is flagged `IsNLag`. Otherwise its quantity is
                        // added to the existing line: for example, an existing 2 plus 3 taken
                        // gives 5.
                        if (sparePart == null || sparePart.IsNLag)
                        {
                            // The cached object itself is added, not a copy; it is stamped with
                            // the serviced device's serial number. Its SST number is the code of
                            // the first serviced service, or an empty string when none is
                            // serviced.
                            SparePart newPart = sparePartTaken;
                            newPart.CustomerOwned = sparePartTaken.CustomerOwned;
                            newPart.Quantity = sparePartTaken.QuantityTaken.Value;
                            newPart.DeviceSerialNumber = ParentSparePartsViewModel._servicedDevice.Details.SerialNumber;
                            newPart.SstNumber = ParentSparePartsViewModel._servicedDevice.Services.Any(x => x.Serviced) ? ParentSparePartsViewModel._servicedDevice.Services.FirstOrDefault(x => x.Serviced)?.Code : "";
                            ParentSparePartsViewModel.SpareParts.Add(newPart);
                        }
                        else
                        {
                            sparePart.Quantity = sparePart.Quantity + sparePartTaken.QuantityTaken.Value;
                        }
                        
                    }
                });
            
            CheckoutOrder = new RelayCommand(
                () =>
                {
                    AddPartsToCache();

                    // Copies only five fields into new `SparePart` objects, so the order form's
                    // items are separate from the cached ones.
                    SparePartOrderViewModel.OrderSpareParts.Add(TakenSpareParts.ToList()
                        .Select(h => new SparePart()
                        {
                            EntityId = h.EntityId,
                            Description = h.Description,
                            PartNumber = h.PartNumber,
                            QuantityTaken = h.QuantityTaken,
                            CustomerOwned = h.CustomerOwned
                        }));
                    SparePartOrderViewModel.LookupViewModel.Header = TranslationDictionary.GetText("EVNOVIK_ORDERPARTS_CHECKOUT_HEADER");
                    SparePartOrderViewModel.CurrentViewModel = SparePartOrderViewModel;
                },
                () => (TakenSpareParts != null && TakenSpareParts.Count > 0) || (SearchResults != null && SearchResults.Any(g => g.QuantityTaken > 0)));

            CloseWindow = new RelayCommand(
                () => WPFWindowManager.Instance.CloseWindow(this));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SparePartsLookupViewModel" /> class.
        /// Constructor when used in SparePartsViewModel
        /// </summary>
        /// <param name="sparePartVM">The spare part vm.</param>
        public SparePartsLookupViewModel(SparePartsViewModel sparePartVM) : this()
        {
            ParentSparePartsViewModel = sparePartVM;
            IsEditMode = true;
            Header = TranslationDictionary.GetText("EVNOVIK_PARTS_CONSUME");
        }

        public ReadOnlyObservableCollection<SparePart> SearchResults => _dbSpareParts;

        /// <summary>
        /// Uses the same 1000 limit that sets `OverSearchSize`.
        /// </summary>
        public string OverSizeText => string.Format(DSMUtilities.Localization.TranslationSupport.GetText("EVNOVIK_PARTS_LOOKUP_MAX_RESULTS"), 1000);

        /// <summary>
        /// Reads the last server connection time on every get and converts it through the user's
        /// date parameter for `technicianId`.
        /// </summary>
        public DateTime LastUpdateDate
        {
            get
            {
                string time = Utilities.LastTimeConnectedToServer;
                return UserInformationHelper.ReadUserDateParameter(technicianId, time);
            }
        }

        /// <summary>
        /// Derived from two flags, so the setters of `IsEditMode` and `IsOrderForm` raise change
        /// notifications for it.
        /// </summary>
        public bool IsQuantityEnabled => IsEditMode || IsOrderForm;

        public bool IsCustomerOwnedPartsVisible => !IsOrderForm;

        public string Header
        {
            get => _header;
            set
            {
                if (string.Equals(_header, value, StringComparison.Ordinal)) return;

                _header = value;
                RaisePropertyChanged(nameof(Header));
                RaisePropertyChanged(() => Header);
            }
        }

        bool _showPaging;

        public bool ShowPaging
        {
            get => _showPaging;
            set { if (Equals(_showPaging, value)) return; _showPaging = value; RaisePropertyChanged(nameof(ShowPaging)); }
        }

        ICommand _addParts;

        public ICommand AddParts
        {
            get => _addParts;
            set { if (Equals(_addParts, value)) return; _addParts = value; RaisePropertyChanged(nameof(AddParts)); }
        }

        ICommand _checkoutOrder;

        public ICommand CheckoutOrder
        {
            get => _checkoutOrder;
            set { if (Equals(_checkoutOrder, value)) return; _checkoutOrder = value; RaisePropertyChanged(nameof(CheckoutOrder)); }
        }

        ICommand _closeWindow;

        public ICommand CloseWindow
        {
            get => _closeWindow;
            set { if (Equals(_closeWindow, value)) return; _closeWindow = value; RaisePropertyChanged(nameof(CloseWindow)); }
        }

        SortParameterData _sortFunc;

        public SortParameterData SortFunc
        {
            get => _sortFunc;
            set { if (Equals(_sortFunc, value)) return; _sortFunc = value; RaisePropertyChanged(nameof(SortFunc)); }
        }

        /// <summary>
        /// Parts with a quantity entered, kept across filtering and paging. Entries are matched on
        /// part number and customer-owned flag and are often the same objects shown in
        /// `SearchResults`.
        /// </summary>
        List<SparePart> TakenSpareParts { get; }

        bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                if (Equals(_isEditMode, value)) return;
                _isEditMode = value;
                RaisePropertyChanged(nameof(IsQuantityEnabled));
                RaisePropertyChanged(nameof(IsEditMode));
            }
        }

        string _searchTextFilter;

        public string SearchTextFilter
        {
            get => _searchTextFilter;
            set
            {
                if (string.Equals(_searchTextFilter, value, StringComparison.Ordinal)) return;
                _searchTextFilter = value;
                RaisePropertyChanged(nameof(SearchTextFilter));
            }
        }

        bool _overSearchSize;

        public bool OverSearchSize
        {
            get => _overSearchSize;
            set { if (Equals(_overSearchSize, value)) return; _overSearchSize = value; RaisePropertyChanged(nameof(OverSearchSize)); }
        }

        bool _searchResultsEmpty;

        public bool SearchResultsEmpty
        {
            get => _searchResultsEmpty;
            set { if (Equals(_searchResultsEmpty, value)) return; _searchResultsEmpty = value; RaisePropertyChanged(nameof(SearchResultsEmpty)); }
        }

        public string LanguageTwoLetterCode
        {
            get
            {
                // Fetched from reference data on first use and kept once it is non-empty.
                if (String.IsNullOrEmpty(_languageCode))
                {
                    _languageCode = DSMUtilities.ReferenceData.Instance.Language.TwoLetterCode;
                }

                return _languageCode;
            }
        }

        SparePartsViewModel _parentSparePartsViewModel;

        public SparePartsViewModel ParentSparePartsViewModel
        {
            get => _parentSparePartsViewModel;
            set { if (Equals(_parentSparePartsViewModel, value)) return; _parentSparePartsViewModel = value; RaisePropertyChanged(nameof(ParentSparePartsViewModel)); }
        }

        SparePartOrderFormViewModel _sparePartOrderViewModel;

        public SparePartOrderFormViewModel SparePartOrderViewModel
        {
            get => _sparePartOrderViewModel;
            set { if (Equals(_sparePartOrderViewModel, value)) return; _sparePartOrderViewModel = value; RaisePropertyChanged(nameof(SparePartOrderViewModel)); }
        }

        bool _isOrderForm;

        public bool IsOrderForm
        {
            get => _isOrderForm;
            set
            {
                if (Equals(_isOrderForm, value)) return;
                _isOrderForm = value;
                RaisePropertyChanged(nameof(IsQuantityEnabled));
                RaisePropertyChanged(nameof(IsCustomerOwnedPartsVisible));
                RaisePropertyChanged(nameof(IsOrderForm));
            }
        }

        /// <summary>
        /// Moves every visible result with a quantity above zero into the cache. A new part is
        /// added by reference, while an existing entry takes the result's quantity and description.
        /// Results with zero or no quantity are not removed here; the item-change subscription does
        /// that. `_parts` is a lazy query, so it is evaluated when the loop runs.
        /// </summary>
        void AddPartsToCache()
        {
            _parts = SearchResults
                .Where(x => x.QuantityTaken.HasValue && x.QuantityTaken.Value > 0);

            foreach (SparePart part in _parts)
            {
                SparePart existingPart = TakenSpareParts
                    .FirstOrDefault(g => g.PartNumber == part.PartNumber && g.CustomerOwned == part.CustomerOwned);

                if (existingPart == null)
                {
                    TakenSpareParts.Add(part);
                }
                else
                {
                    existingPart.QuantityTaken = part.QuantityTaken;
                    existingPart.Description = part.Description;
                }
            }
        }

        public void ClearCache()
        {
            // Setting each visible quantity to zero fires the item-change subscription, which
            // drops those entries first. `Clear` then removes the rest, including parts taken on
            // other pages.
            SearchResults.ToList().ForEach(x => x.QuantityTaken = 0);
            TakenSpareParts.Clear();
        }
    }
}
