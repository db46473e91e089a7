/*
 * Runs a dialog where the user moves services between an available list and a selected list for
 * one work confirmation, with a third post-paid list shown only when adding is allowed. The
 * constructor fills all lists, ordering them and dropping available entries whose code is already
 * selected. AssignSst and RemoveSst move items between the lists, and the index properties decide
 * whether each command can run. Save merges the selection into DeviceServices by code and numbers
 * new post-paid entries. It then sets IsSaved and closes the window. All commands read and change
 * the same collections.
 */
using VALTEMEX.Data.Core;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.WPF.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.Services
{
    public class ServiceSelectionViewModel : ViewModel
    {
        #region Properties

        public ObservableCollection<Service> AvailableServices
        {
            get => _availableServices;
            set
            {
                if (_availableServices == value)
                    return;

                _availableServices = value;
                // Setting the collection also raises notifications for the command properties, so
                // bindings to AssignSst and RemoveSst read them again.
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("RemoveSst");
                RaisePropertyChanged("AvailableServices");
            }
        }

        public ObservableCollection<Service> SelectedServices
        {
            get => _selectedServices;
            set
            {
                if (_selectedServices == value) return;

                _selectedServices = value;
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("RemoveSst");
                // Save is notified here because its can-execute test depends on
                // SelectedServices.Count.
                RaisePropertyChanged("Save");
                RaisePropertyChanged("SelectedServices");
            }
        }

        public ObservableCollection<Service> PostPaidAvailableServices
        {
            get => _postPaidAvailableServices;
            set
            {
                if (_postPaidAvailableServices == value)
                    return;

                _postPaidAvailableServices = value;
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("RemoveSst");
                RaisePropertyChanged("PostPaidAvailableServices");
            }
        }

        public ObservableCollection<Service> PostPaidAvailableSelectedServices
        {
            get => _postPaidAvailableSelectedServices;
            set
            {
                if (_postPaidAvailableSelectedServices == value)
                {
                    return;
                }
                _postPaidAvailableSelectedServices = value;
                RaisePropertyChanged("PostPaidAvailableSelectedServices");
            }
        }

        /// <summary>
        /// Max LineItemId from all confirmation's services [used when adding PostPaid services]
        /// </summary>
        public int MaxLineItemId
        {
            get => _maxLineItemId;
            set
            {
                if (Equals(_maxLineItemId, value)) return;
                _maxLineItemId = value;
                RaisePropertyChanged("MaxLineItemId");
            }
        }

        /// <summary>
        /// Flag to determine if the user has saved changes
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return _isSaved;
            }
            set
            {
                if (Equals(_isSaved, value)) return;
                _isSaved = value;
                RaisePropertyChanged("IsSaved");
            }
        }

        /// <summary>
        /// Flag to determine if all Services should have user input
        /// </summary>
        public bool InputRequired
        {
            get { return _inputRequired; }
            set
            {
                if (Equals(_inputRequired, value)) return;
                _inputRequired = value;
                RaisePropertyChanged("InputRequired");
            }
        }

        #endregion

        #region PostPaid Ssts assignment

        /// <summary>
        /// The user setting is looked up on every read, with no caching, so each use of
        /// CanSSTsBeAdded repeats the lookup. When the value is missing or is not "true" or
        /// "false", bool.TryParse leaves the flag false.
        /// </summary>
        public bool TechIsAllowedToAddSSTs
        {
            get
            {
                bool isAllowedToAddSSts;
                bool.TryParse(
                    Utilities.GetViewAttributeFromDrm(Utilities.GetDsmUserName(), ServiceTools.EVNOVIK, "SAP Settings",
                        "Setting4"), out isAllowedToAddSSts);
                return isAllowedToAddSSts;
            }
        }

        public string AvailableSSTLabel
        {
            get
            {
                // When the post-paid list is shown, the first list is labelled as the current
                // assignment; otherwise it is labelled as the available selection.
                if (CanSSTsBeAdded)
                {
                    return TranslationFactory.Instance.TranslationSupport.GetText("EVNOVIK_SST_CURRENT_ASSIGNMENT");
                }
                return TranslationFactory.Instance.TranslationSupport.GetText("EVNOVIK_SST_SELECTION_AVAILABLE");
            }
        }

        /// <summary>
        /// The post-paid list is offered only when the user setting allows it and the confirmation
        /// is post-paid and not blank.
        /// </summary>
        public bool CanSSTsBeAdded => TechIsAllowedToAddSSTs && !IsBlank && IsPostPaid;

        /// <summary>
        /// These are layout values: two rows and "1" when the post-paid list is shown, otherwise
        /// one row and "0".
        /// </summary>
        public int RowsCount => CanSSTsBeAdded ? 2 : 1;
        public string StarRows => CanSSTsBeAdded ? "1" : "0";

        #endregion

        /// <summary>
        /// IsBlank and IsPostPaid must be set before the CanSSTsBeAdded check further down, because
        /// that check reads both. currentServices is enumerated once through ToList.
        /// </summary>
        public ServiceSelectionViewModel(IEnumerable<Service> currentServices, IEnumerable<Service> availableServices, WorkConfirmation confirmation, bool inputRequired = false, List<Service> additionalServices = null)
        {
            _confirmation = confirmation;
            InputRequired = inputRequired;
            _addtionalServices = additionalServices;
            // Available Sssts
            AvailableServices = new ObservableCollection<Service>();
            // Ssv Sst assignment code
            SelectedServices = new ObservableCollection<Service>();
            // List of Services related to the device
            DeviceServices = new List<Service>();
            IsBlank = _confirmation.IsBlank;
            IsPostPaid = _confirmation.IsPostPaid;
            // PostPaid Available Ssts
            PostPaidAvailableServices = new ObservableCollection<Service>();
            //Ssv Sst assignment code
            PostPaidAvailableSelectedServices = new ObservableCollection<Service>();
            // Frame services
            var ci = currentServices.ToList();

            // With no current services, DeviceServices stays as the empty list created above and
            // nothing starts out selected.
            if (ci.Any())
            {
                DeviceServices = ci;
                // DeviceServices keeps the incoming list. Selection edits change only
                // SelectedServices, and Save later reconciles the two by code. Items are ordered
                // by OrderLineNumber, highest first, then by Description.
                SelectedServices = DeviceServices.OrderByDescending(x => x.OrderLineNumber).ThenBy(x => x.Description).ToObservableCollection();
            }

            // Available services (Sst from System)
            AvailableServices = availableServices.ToObservableCollection();

            if (_addtionalServices != null && _addtionalServices.Count > 0)
            {
                _addtionalServices.ForEach(g =>
                {
                    // Each additional service costs one service call, which fetches its sub type
                    // by code in the current language. The result is converted using the
                    // additional entry's line item id, accounting indicator, category code and
                    // post-paid flag.
                    var service = Proxy.Current.Factory.CreateProxy<IServiceSubTypeProcess>()
                        .Call(r => r.GetServiceSubTypeByCode(g.Code, TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
                    AvailableServices.Add(service.ToService(g.LineItemId, g.AccountingIndicator, g.Category.Code, g.AddedAsPostPaid));
                });
            }

            #region PostPaid SSTs assignment code

            if (CanSSTsBeAdded)
            {
                // The post-paid candidates are every sub type marked CanBeAddedToPostPaid whose
                // code is not yet in AvailableServices at this point, which includes the
                // additional services just added. They are sorted by Description.
                PostPaidAvailableServices = Proxy.Current.Factory.CreateProxy<IServiceSubTypeProcess>()
                    .Call(x => x.GetAllServiceSubTypes(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code)
                        .Where(y => y.CanBeAddedToPostPaid && AvailableServices.All(aser => aser.Code != y.Code)))
                        .OrderBy(x => x.Description).Select(g =>
                        {
                            // The same conversion receives "1" where the additional services pass
                            // their line item id. Save replaces this id before the item is stored.
                            var service = g.ToService("1", null, null, false);
                            // The flag is set after conversion because the call above passes
                            // false. The flag then routes the item back to this list on removal.
                            service.AddedAsPostPaid = true;
                            return service;
                        }).ToObservableCollection();
            }

            #endregion

            // Remove coincidences in availableService y SelectedServices and fill AvailableServices
            SelectedServices.ForEach(s =>
            {
                // When no available entry shares the code, FirstOrDefault yields null and Remove
                // leaves the collection unchanged.
                AvailableServices.Remove(AvailableServices.FirstOrDefault(s2 => s2.Code == s.Code));
            });


            // The list is rebuilt to drop every remaining entry whose code is selected and to keep
            // one entry per code. It is ordered the same way as the selected list.
            AvailableServices = AvailableServices
                .Where(s1 => !SelectedServices.Any(s2 => s2.Code == s1.Code))
                .Distinct(y => y.Code)
                .OrderByDescending(x => x.OrderLineNumber)
                .ThenBy(x => x.Description)
                .ToObservableCollection();

            // -1 means nothing is highlighted, and the command can-execute tests check for an
            // index above -1.
            LeftIndex = LeftIndexPostPaidSsts = -1;
            RightIndex = -1;
        }

        private bool _isPostPaid;
        public bool IsPostPaid
        {
            get
            {
                return _isPostPaid;
            }
            // The setter is private and is set only in the constructor from the confirmation. It
            // notifies every property derived from CanSSTsBeAdded.
            private set
            {
                if (Equals(_isPostPaid, value)) return;
                _isPostPaid = value;
                RaisePropertyChanged("CanSSTsBeAdded");
                RaisePropertyChanged("AvailableSSTLabel");
                RaisePropertyChanged("RowsCount");
                RaisePropertyChanged("StarRows");
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("RemoveSst");
                RaisePropertyChanged("Save");
                RaisePropertyChanged("IsPostPaid");
            }
        }

        private bool _isBlank;
        public bool IsBlank
        {
            get
            {
                return _isBlank;
            }
            private set
            {
                if (Equals(_isBlank, value)) return;
                _isBlank = value;
                RaisePropertyChanged("CanSSTsBeAdded");
                RaisePropertyChanged("AvailableSSTLabel");
                RaisePropertyChanged("RowsCount");
                RaisePropertyChanged("StarRows");
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("RemoveSst");
                RaisePropertyChanged("Save");
                RaisePropertyChanged("IsBlank");
            }
        }

        public int LeftIndex
        {
            get
            {
                return _leftIndex;
            }
            set
            {
                // The left indexes gate AssignSst. Either index above -1 enables it.
                if (Equals(_leftIndex, value)) return;
                _leftIndex = value;
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("LeftIndex");
            }
        }

        public int LeftIndexPostPaidSsts
        {
            get
            {
                return _leftIndexPostPaidSsts;
            }
            set
            {
                if (Equals(_leftIndexPostPaidSsts, value)) return;
                _leftIndexPostPaidSsts = value;
                RaisePropertyChanged("AssignSst");
                RaisePropertyChanged("LeftIndexPostPaidSsts");
            }
        }

        public int RightIndex
        {
            get
            {
                return _rightIndex;
            }
            set
            {
                // RightIndex alone gates RemoveSst.
                if (Equals(_rightIndex, value)) return;
                _rightIndex = value;
                RaisePropertyChanged("RemoveSst");
                RaisePropertyChanged("RightIndex");
            }
        }

        private ICommand _assignSst;
        /// <summary>
        /// The parameter is either a single Service or a list of exactly two collections. The first
        /// holds the items picked in the available list and the second the items picked in the
        /// post-paid list. Any other shape returns without changing anything.
        /// </summary>
        public ICommand AssignSst => _assignSst ?? (_assignSst = new DelegateCommand(subTypes =>
        {
            if (subTypes is Service)
            {
                var service = subTypes as Service;
                SelectedServices.Add(service);
                RemoveServiceFromAvailableList(service);
            }
            else
            {
                var subs = new List<Service>();
                var interfaz = subTypes as List<object>;
                if (interfaz != null && interfaz.Count() == 2 && interfaz[0] is ICollection<object>
                    && interfaz[1] is ICollection<object>)
                {
                    subs.AddRange((interfaz[0] as ICollection<object>).Cast<Service>().ToList());
                    // Items picked in the post-paid list are ignored when adding is not allowed.
                    if (CanSSTsBeAdded)
                    {
                        subs.AddRange((interfaz[1] as ICollection<object>).Cast<Service>().ToList());
                    }
                }
                else return;

                if (subs.Any())
                {
                    SelectedServices.AddRange(subs);

                    subs.ForEach(RemoveServiceFromAvailableList);
                    // Notifications for both lists are raised after the bulk move.
                    RaisePropertyChanged(() => AvailableServices);
                    RaisePropertyChanged(() => SelectedServices);
                }
            }
        }, subTypes => LeftIndex > -1 || LeftIndexPostPaidSsts > -1));

        private void RemoveServiceFromAvailableList(Service x)
        {
            // Non-post-paid items always come from AvailableServices. A post-paid item comes from
            // there only if it is present there, as additional services are. Otherwise it is taken
            // from the post-paid list.
            if (!x.AddedAsPostPaid || (x.AddedAsPostPaid && AvailableServices.Contains(x)))
            {
                AvailableServices.Remove(x);
                return;
            }
            PostPaidAvailableServices.Remove(x);
        }

        private void AddServiceToAvailableList(Service x)
        {
            // A post-paid item goes back to AvailableServices only when its code matches one of
            // the additional services given to the constructor. Otherwise it returns to the
            // post-paid list. Afterwards one list is re-sorted by Description, chosen by the
            // item's AddedAsPostPaid flag.
            if (!x.AddedAsPostPaid || (x.AddedAsPostPaid && _addtionalServices != null && _addtionalServices.FirstOrDefault(g => g.Code == x.Code) != null))
            {
                AvailableServices.Add(x);
            }
            else
            {
                PostPaidAvailableServices.Add(x);
            }
            OrderList(x.AddedAsPostPaid);
        }

        private void OrderList(bool orderPostPaidList)
        {
            // The chosen collection is cleared and refilled in place rather than replaced, so
            // views bound to it keep the same instance. The sort uses Description only, unlike the
            // constructor's OrderLineNumber ordering.
            var observableOrder = orderPostPaidList ? PostPaidAvailableServices : AvailableServices;
            var copyServices = observableOrder.OrderBy(x => x.Description).ToList();
            observableOrder.Clear();
            observableOrder.AddRange(copyServices);
        }

        private ICommand _removeSst;
        /// <summary>
        /// The parameter is either a single Service or a collection of selected items. Any other
        /// parameter does nothing.
        /// </summary>
        public ICommand RemoveSst => _removeSst ?? (_removeSst = new DelegateCommand(subTypes =>
        {
            if (subTypes is Service)
            {
                var service = subTypes as Service;
                SelectedServices.Remove(service);
                AddServiceToAvailableList(service);
            }
            else
            {
                if (subTypes is ICollection<object>)
                {
                    var subs = (subTypes as ICollection<object>).Cast<Service>().ToList();

                    if (subs.Any())
                    {
                        // Unlike the single-item path, when adding is allowed the bulk path routes by
                        // the AddedAsPostPaid flag alone, so additional post-paid services go to the post-paid list.
                        AvailableServices.AddRange(subs.Where(x => !x.AddedAsPostPaid || !CanSSTsBeAdded));
                        OrderList(false);

                        // When adding is not allowed, post-paid items go back to AvailableServices above.
                        if (CanSSTsBeAdded)
                        {
                            PostPaidAvailableServices.AddRange(subs.Where(x => x.AddedAsPostPaid));
                            OrderList(true);
                        }


                        // Items leave SelectedServices only after they have been added back to the
                        // available lists.
                        subs.ForEach(x => SelectedServices.Remove(x));
                    }
                }
            }
        }, subTypes => RightIndex > -1));

        private ICommand _save;
        /// <summary>
        /// Save is enabled only while at least one service is selected.
        /// </summary>
        public ICommand Save => _save ?? (_save = new DelegateCommand(() =>
        {
            // The query is deferred and runs at the AddRange below. It picks selected services
            // whose code is not already among the device services.
            var itemsToAdd = SelectedServices.Where(sst => !DeviceServices.Any(s => s.Code.Equals(sst.Code)));

            if (CanSSTsBeAdded)
            {
                // The first item category flagged as post-paid is used for every newly numbered
                // post-paid service. If there is none, the category is null.
                var itemCategoryPostPaid = DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault(x => x.IsPostPaid);

                // The seed 1 keeps Max defined when the confirmation has no services. In that case
                // the first new post-paid id is 11.
                var lineItemIds = new List<int> { 1 };

                if (_confirmation.AvailableServices != null)
                {
                    lineItemIds.AddRange(_confirmation.AvailableServices.Select(x => int.Parse(x.LineItemId)));
                }

                if (_confirmation.CurrentServices != null)
                {
                    lineItemIds.AddRange(_confirmation.CurrentServices.Select(x => int.Parse(x.LineItemId)));
                }

                // Worked case: with existing line item ids "10" and "20", the list is {1, 10, 20}
                // and the maximum is 20. Two new post-paid selections then receive "30" and "40".
                MaxLineItemId = lineItemIds.Max();

                SelectedServices.Where(x => x.AddedAsPostPaid).ForEach(x =>
                {
                    // Services whose code is already among the confirmation's added post-paid
                    // services keep their current line item id and category.
                    if (_confirmation.AddedPostPaidServices.FirstOrDefault(y => y.Code == x.Code) == null)
                    {
                        MaxLineItemId += 10;
                        x.LineItemId = MaxLineItemId.ToString();
                        x.Category = itemCategoryPostPaid;
                    }
                });
            }

            // Newly selected services are appended first. Device services whose code is no longer
            // selected are then removed, so the list ends up matching the selection by code.
            DeviceServices.AddRange(itemsToAdd);
            DeviceServices.RemoveAll(s => SelectedServices.Any(sst => s.Code.Equals(sst.Code)) == false);

            // IsSaved is set before the window closes, so code that runs after the dialog returns
            // can tell a save from a cancel.
            IsSaved = true;
            WPFWindowManager.Instance.CloseWindow(this);
        }, () => SelectedServices.Count > 0));

        #region privates

        private System.Collections.ObjectModel.ObservableCollection<Service> _availableServices;
        private System.Collections.ObjectModel.ObservableCollection<Service> _selectedServices;
        private System.Collections.ObjectModel.ObservableCollection<Service> _postPaidAvailableServices;
        private System.Collections.ObjectModel.ObservableCollection<Service> _postPaidAvailableSelectedServices;
        private int _maxLineItemId;
        private bool _isSaved;
        /// <summary>
        /// This is the list the dialog's result is read from. It holds the incoming current
        /// services, or an empty list when there were none, and Save updates it in place.
        /// </summary>
        public List<Service> DeviceServices;
        private bool _inputRequired;

        /// <summary>
        /// This field is kept after construction so AddServiceToAvailableList can tell additional
        /// post-paid services from post-paid candidates.
        /// </summary>
        private List<Service> _addtionalServices;

        /// <summary>
        /// Save reads the confirmation's service lists for line item numbering and its added
        /// post-paid services to skip renumbering.
        /// </summary>
        private readonly WorkConfirmation _confirmation;

        private int _leftIndex;
        private int _leftIndexPostPaidSsts;
        private int _rightIndex;

        #endregion
    }
}
