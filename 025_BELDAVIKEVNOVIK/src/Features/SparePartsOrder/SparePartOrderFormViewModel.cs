/*
 * Backs a spare-parts order form that runs in two modes. The ISparePartsOrder constructor rebuilds
 * a saved order read-only. It loads the shipping-method and ship-to lookups and selects the stored
 * codes. It fills the customer and service-order fields from the matching assignment's
 * confirmation, or else from the order itself, and reloads each ordered part with its tracking
 * numbers. The WorkConfirmation constructor opens an editable form, where SaveOrderForm turns the
 * parts with a positive quantity into a new order and Back switches CurrentViewModel to
 * LookupViewModel; in read-only mode Back closes the window.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.SpareParts;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using static VALTEMEX.Core.Extensions;
using BELDAVIK.Core.Extensions;
using GalaSoft.MvvmLight.CommandWpf;
using SparePart = BELDAVIK.EVNOVIK.Model.SparePart;

namespace BELDAVIK.EVNOVIK.Features.SparePartsOrder
{
    /// <summary>
    /// Property setters skip equal values and raise PropertyChanged for the property and for any
    /// value derived from it, so bindings refresh only on a real change.
    /// </summary>
    public class SparePartOrderFormViewModel : ValidatedViewModel
    {
        private WorkConfirmation _confirmation;
        /// <summary>
        /// Set only by SaveOrderForm, to the order it builds and sends.
        /// </summary>
        private ISparePartsOrder order;
        private IShipToType selectedShipPart;
        /// <summary>
        /// Starts true, so AttentionTo stays editable until a ship-to option with code T is chosen.
        /// </summary>
        private bool _isAttentionToEnabled = true;

        /// <summary>
        /// Read-only view of a saved order; expects an order whose ShipPartsTo and ShippingMethod
        /// are set, since their codes are read directly.
        /// </summary>
        public SparePartOrderFormViewModel(ISparePartsOrder order)
        {
            TrackingNumbers = order?.TrackingNumbers;

            // Both lookup lists are loaded in the current language before the stored codes are
            // matched against them.
            ShippingMethods = new ObservableCollection<IShippingMethod>(Proxy.Current.Get<IShippingMethodProcess>().GetByLanguage(ReferenceData.Instance.Language.Code));
            ShipPartsOptions = new ObservableCollection<IShipToType>(Proxy.Current.Get<IShipToTypeProcess>().GetByLanguage(ReferenceData.Instance.Language.Code));

            IsEditable = false;
            // Codes are compared as strings, and if no option matches the selection stays null.
            // Setting ShipParts here also updates IsAttentionToEnable and may clear AttentionTo,
            // which is restored at the end.
            ShipParts = ShipPartsOptions.FirstOrDefault(x => x.Code.ToString() == order.ShipPartsTo.Code);
            ShippingMethod = ShippingMethods.FirstOrDefault(x => x.Code.ToString() == order.ShippingMethod.Code);

            // Looks up the assignment the order was placed for; only the first match is used.
            WorkAssignment assignment = Proxy.Current.Get<IAssignmentProcess>().GetAssignmentsByAssignmentIdentifier(order.AssigmentId).Select(x => new WorkAssignment(x)).FirstOrDefault();
            if (assignment != null)
            {
                if (assignment.Confirmation == null)
                {
                    // Builds the confirmation from the raw assignment when none is attached yet,
                    // so customer data comes from the current assignment rather than from the copy
                    // stored on the order.
                    assignment.Confirmation = CsaParser.GetStatefulConfirmation(assignment.Assignment);
                }
                WorkConfirmation confirmation = assignment.Confirmation;
                AssignValuesFromConfirmation(confirmation);
            }
            else
            {
                // No assignment was found, so the customer and service-order fields come from the
                // copy stored on the order, and Confirmation stays null.
                AssignValuesFromOrder(order);
            }
            // Either AssignValues method has just created an empty OrderSpareParts, so parts are
            // appended to a fresh collection.
            if (order.SpareParts != null)
            {
                foreach (ISparePartOrderDetail singlePart in order.SpareParts)
                {
                    // Each line is re-read from the server by part number in the current language
                    // to rebuild the display part, one call per line.
                    ISparePart partDto = Proxy.Current.Factory.CreateProxy<ISparePartProcess>().Call(proxy => proxy.GetSparePartByPartNumber(singlePart.SparePart.PartNumber, ReferenceData.Instance.Language.Code));
                    SparePart part = SparePartMapper.ToEVNOVIKSparePart(partDto);
                    if (singlePart.TrackingNumbers.Count > 0)
                    {
                        // Tracking numbers are added in ascending order before the whole list is
                        // sorted by FirstTrackingNumber below.
                        part.TrackingNumbers.AddRange(singlePart.TrackingNumbers.OrderBy(x => x.TrackingNumber).Select(h => new Model.TrackingInfo { Number = h.TrackingNumber }));
                    }
                    part.QuantityTaken = singlePart.Quantity;
                    part.Description = partDto.Description;
                    OrderSpareParts.Add(part);
                }
                // Reassigning the sorted copy raises both IsOrderValid and OrderSpareParts; parts
                // with equal first tracking numbers are ordered by PartNumber.
                OrderSpareParts = OrderSpareParts.OrderBy(x => x.FirstTrackingNumber).ThenBy(y => y.PartNumber).ToObservableCollection();
            }

            // Set after AssignValuesFromConfirmation, which resets HasSendError to false, so the
            // stored flag wins.
            HasSendError = order.HasSendError;
            InitCommands();
            // Assigned last so the stored value survives the clearing that ShipParts triggers when
            // its code is T.
            AttentionTo = order.AttentionTo;
        }

        /// <summary>
        /// Editable form for a new order built from a confirmation. ShipParts and ShippingMethod
        /// start unselected, which the validator rejects until the user picks both.
        /// </summary>
        public SparePartOrderFormViewModel(WorkConfirmation confirmation)
        {
            IsEditable = true;
            TechnicianName = confirmation.TechnicianFullName;
            Confirmation = confirmation;
            AssignValuesFromConfirmation(confirmation);
            InitCommands();
            InitValidation();
            // Lookups are loaded here, but no entry is preselected.
            ShippingMethods = new ObservableCollection<IShippingMethod>(Proxy.Current.Get<IShippingMethodProcess>().GetByLanguage(ReferenceData.Instance.Language.Code));
            ShipPartsOptions = new ObservableCollection<IShipToType>(Proxy.Current.Get<IShipToTypeProcess>().GetByLanguage(ReferenceData.Instance.Language.Code));
        }

        public WorkConfirmation Confirmation
        {
            get
            {
                return _confirmation;
            }
            private set
            {
                // Reference comparison; IsBlank is raised too because it is derived from
                // Confirmation.
                if (_confirmation == value)
                {
                    return;
                }
                _confirmation = value;
                RaisePropertyChanged("IsBlank");
                RaisePropertyChanged("Confirmation");
            }
        }

        /// <summary>
        /// Read once when the view model is created and used as the key for the user's stored date
        /// parameter.
        /// </summary>
        private readonly string technicianId = Utilities.GetDsmUserName();

        public DateTime LastUpdateDate
        {
            get
            {
                // Recomputed on every read from the last server connection time and not cached.
                string lastUpdateTime = Utilities.LastTimeConnectedToServer;

                return UserInformationHelper.ReadUserDateParameter(technicianId, lastUpdateTime);
            }
        }

        private string _trackingNumbers;
        public string TrackingNumbers
        {
            get
            {
                return _trackingNumbers;
            }
            set
            {
                if (String.Equals(_trackingNumbers, value, StringComparison.Ordinal))
                {
                    return;
                }
                _trackingNumbers = value;
                RaisePropertyChanged("TrackingNumbers");
            }
        }

        private bool _hasSendError;
        public bool HasSendError
        {
            get
            {
                return _hasSendError;
            }
            set
            {
                if (Equals(_hasSendError, value))
                {
                    return;
                }
                _hasSendError = value;
                RaisePropertyChanged("HasSendError");
            }
        }

        private bool _isEditable;
        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                if (Equals(_isEditable, value))
                {
                    return;
                }
                _isEditable = value;
                // BackCloseLabel depends on IsEditable, so it is refreshed together with it.
                RaisePropertyChanged("BackCloseLabel");

                RaisePropertyChanged("IsEditable");
            }
        }

        public bool IsBlank
        {
            get
            {
                // False when no confirmation is set, so a read-only form without a matching
                // assignment never counts as blank.
                return Confirmation != null && Confirmation.IsBlank;
            }
        }

        public string BackCloseLabel
        {
            get
            {
                // Edit mode shows the Back label because Back returns to the lookup; read-only
                // mode shows Close because Back closes the popup.
                if (IsEditable)
                {
                    return DSMUtilities.Localization.TranslationSupport.GetText("EVNOVIK_ORDERPARTS_BACK");
                }
                return DSMUtilities.Localization.TranslationSupport.GetText("EVNOVIK_ORDERPARTS_CLOSE");
            }
        }

        private ICommand _saveOrderFormCommand;
        public ICommand SaveOrderFormCommand
        {
            get
            {
                return _saveOrderFormCommand;
            }
            set
            {
                if (_saveOrderFormCommand == value)
                {
                    return;
                }
                _saveOrderFormCommand = value;
                RaisePropertyChanged("SaveOrderFormCommand");
            }
        }

        private ICommand _removeSparePart;
        public ICommand RemoveSparePart
        {
            get
            {
                return _removeSparePart;
            }
            private set
            {
                if (_removeSparePart == value)
                {
                    return;
                }
                _removeSparePart = value;
                RaisePropertyChanged("RemoveSparePart");
            }
        }

        private ICommand _back;
        public ICommand Back
        {
            get
            {
                return _back;
            }
            set
            {
                if (_back == value)
                {
                    return;
                }
                _back = value;
                RaisePropertyChanged("Back");
            }
        }

        private ObservableCollection<SparePart> _orderSpareParts;
        public ObservableCollection<SparePart> OrderSpareParts
        {
            get
            {
                return _orderSpareParts;
            }
            set
            {
                if (_orderSpareParts == value)
                {
                    return;
                }
                _orderSpareParts = value;
                // Raised only when the collection is replaced; adding or removing parts in place
                // does not raise IsOrderValid from here.
                RaisePropertyChanged("IsOrderValid");
                RaisePropertyChanged("OrderSpareParts");
            }
        }

        private string _technicianName;
        public string TechnicianName
        {
            get
            {
                return _technicianName;
            }
            set
            {
                if (String.Equals(_technicianName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _technicianName = value;
                RaisePropertyChanged("TechnicianName");
            }
        }

        public string SLOCId
        {
            get
            {
                // Plant and storage location joined by one space; for example, plant P1 and
                // location L2 give "P1 L2".
                return Utilities.GetUserInformation().Plant + " " + Utilities.GetUserInformation().StorageLocation;
            }
        }

        private string _customerShipToInfo;
        public string CustomerShipToInfo
        {
            get
            {
                return _customerShipToInfo;
            }
            set
            {
                if (String.Equals(_customerShipToInfo, value, StringComparison.Ordinal))
                {
                    return;
                }
                _customerShipToInfo = value;
                RaisePropertyChanged("CustomerShipToInfo");
            }
        }

        private string _serviceOrderId;
        public string ServiceOrderId
        {
            get
            {
                return _serviceOrderId;
            }
            set
            {
                if (String.Equals(_serviceOrderId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _serviceOrderId = value;
                RaisePropertyChanged("ServiceOrderId");
            }
        }

        private IShippingMethod _shippingMethod;
        public IShippingMethod ShippingMethod
        {
          get
          {
              return _shippingMethod;
          }

          set
          {
              if (_shippingMethod == value)
              {
                  return;
              }
              _shippingMethod = value;
              RaisePropertyChanged("ShippingMethod");
          }
        }

       

        public IShipToType ShipParts
        {
            get
            {
                return selectedShipPart;
            }

            set
            {
                if (selectedShipPart != value)
                {
                    selectedShipPart = value;
                    RaisePropertyChanged("ShipParts");

                    // Ship-to code T disables the attention-to field. A null selection leaves it
                    // enabled, because null differs from T.
                    IsAttentionToEnable = selectedShipPart?.Code != "T";
                    RaisePropertyChanged(() => IsAttentionToEnable);
                }
            }
        }

        public bool IsAttentionToEnable
        {
            get => _isAttentionToEnabled;
            set
            {
                if (_isAttentionToEnabled != value)
                {
                    _isAttentionToEnabled = value;
                    RaisePropertyChanged("IsAttentionToEnable");

                    if (!value)
                    {
                        AttentionTo = "";  // Reset champ
                    }
                }
            }
        }


        private ObservableCollection<IShippingMethod> _shippingMethods;
        public ObservableCollection<IShippingMethod> ShippingMethods
        {
            get
            {
                return _shippingMethods;
            }

            set
            {
                if (_shippingMethods == value)
                {
                    return;
                }
                _shippingMethods = value;
                RaisePropertyChanged("ShippingMethods");
            }
        }

        private ObservableCollection<IShipToType> _shipPartsOptions;
        public ObservableCollection<IShipToType> ShipPartsOptions
        {
            get
            {
                return _shipPartsOptions;
            }

            set
            {
                if (_shipPartsOptions == value)
                {
                    return;
                }
                _shipPartsOptions = value;
                RaisePropertyChanged("ShipPartsOptions");
            }
        }

        private string _attentionTo;
        public string AttentionTo
        {
            get
            {
                return _attentionTo;
            }
            set
            {
                if (String.Equals(_attentionTo, value, StringComparison.Ordinal))
                {
                    return;
                }
                _attentionTo = value;
                RaisePropertyChanged("AttentionTo");

            }
        }

        public bool IsOrderValid
        {
            get
            {
                // Requires validation to pass and at least one part with a quantity above zero; a
                // list holding only zero or null quantities is not valid. SaveOrderFormCommand
                // uses this as its CanExecute.
                return IsValid && OrderSpareParts.Count > 0 && OrderSpareParts.Any(y => y.QuantityTaken > 0);
            }
        }

        private ValidatedViewModel _currentViewModel;
        public ValidatedViewModel CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }
            set
            {
                if (_currentViewModel == value)
                {
                    return;
                }
                _currentViewModel = value;
                RaisePropertyChanged("CurrentViewModel");
            }
        }

        /// <summary>
        /// Must be assigned before Back runs in edit mode, since the command dereferences it.
        /// </summary>
        private SparePartsLookupViewModel _lookupViewModel;

        public SparePartsLookupViewModel LookupViewModel
        {
            get
            {
                return _lookupViewModel;
            }
            set
            {
                if (_lookupViewModel == value) return;
                _lookupViewModel = value;
                RaisePropertyChanged("LookupViewModel");
            }
        }

        private bool _isOpen;
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }

            set
            {
                if (Equals(_isOpen, value))
                {
                    return;
                }
                _isOpen = value;
                RaisePropertyChanged("IsOpen");
            }
        }

        private void AssignValuesFromOrder(ISparePartsOrder order)
        {
            // Replaces the parts list with an empty collection before the caller fills it.
            OrderSpareParts = new ObservableCollection<SparePart>();

            // Seven lines joined by newlines: location number, name, address, city, state, postal
            // code and country; null fields become empty lines.
            CustomerShipToInfo = order.CustomerLocationNumber + "\n" + order.CustomerName + "\n" +
                order.CustomerAddress + "\n" + order.CustomerCity + "\n" + order.CustomerState + "\n"
                + order.CustomerPostalCode + "\n" + order.CustomerCountry;

            if (!string.IsNullOrWhiteSpace(order.AssigmentId))
            {
                // The service order id is the text before the first dash, so "12345-02" gives
                // "12345". With no dash, or a dash in first position, ServiceOrderId keeps its
                // previous value.
                int charIndex = order.AssigmentId.IndexOf("-");
                if (charIndex > 0)
                {
                    ServiceOrderId = order.AssigmentId.Substring(0, charIndex);
                }
            }
        }

        private void AssignValuesFromConfirmation(WorkConfirmation confirmation)
        {
            // Starts an empty parts list, sets Confirmation (which refreshes IsBlank) and clears
            // HasSendError; callers that restore a saved flag must set it afterwards.
            OrderSpareParts = new ObservableCollection<SparePart>();
            TechnicianName = confirmation.TechnicianFullName;
            Confirmation = confirmation;
            HasSendError = false;
            // Same seven-line layout as AssignValuesFromOrder, using the localized state and
            // country of the ship-to customer.
            CustomerShipToInfo = confirmation.ShipToCustomer.CustomerLocationNumber + "\n" +
                                 confirmation.ShipToCustomer.Name + "\n" +
                                 confirmation.ShipToCustomer.Address1 + "\n" + confirmation.ShipToCustomer.City + "\n" +
                                 confirmation.ShipToCustomer.LocalizedState
                                 + "\n" + confirmation.ShipToCustomer.PostalCode + "\n" +
                                 confirmation.ShipToCustomer.LocalizedCountry;
            ServiceOrderId = confirmation.ServiceOrderId;
        }

        private void InitCommands()
        {
            RemoveSparePart = new RelayCommand<SparePart>((SparePart sparePart) =>
            {
                // Removes the first part with the same PartNumber, not necessarily the same
                // instance; when none matches, nothing is removed.
                OrderSpareParts.Remove(OrderSpareParts.FirstOrDefault(s => s.PartNumber == sparePart.PartNumber));
            });

            // CanExecute reads IsOrderValid on each query, so the save button follows validation
            // and quantity changes.
            SaveOrderFormCommand = new RelayCommand(SaveOrderForm, () => IsOrderValid);

            Back = new RelayCommand(() =>
            {
                if (IsEditable)
                {
                    // Resets the lookup's header and cache before showing it again, so the lookup
                    // starts fresh.
                    LookupViewModel.Header = BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("EVNOVIK_PARTS_ORDER");
                    LookupViewModel.ClearCache();
                    CurrentViewModel = LookupViewModel;
                }
                else
                {
                    // The read-only form lives in its own window (see DisplayOrderForm), so
                    // closing that window is the way back.
                    WPFWindowManager.Instance.CloseWindow(this);
                }
            });
        }

        public void DisplayOrderForm()
        {
            // Forces read-only mode so Back closes the popup instead of switching views.
            IsEditable = false;
            WPFWindowManager.Instance.ShowWindow(EVNOVIKViewList.SparePartsOrderPopup, this, false, true, true);
        }

        /// <summary>
        /// Requires Confirmation, since the assignment id and every customer field come from it.
        /// </summary>
        public void SaveOrderForm()
        {
            ISparePartsOrderProcess process = Proxy.Current.Get<ISparePartsOrderProcess>();
            order = new VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartsOrder();
            order.AssigmentId = Confirmation.AssignmentId;
            order.ShippingMethod = ShippingMethod;
            order.ShipPartsTo = ShipParts;
            order.AttentionTo = AttentionTo;
            order.CustomerLocationNumber = Confirmation.ShipToCustomer.CustomerLocationNumber;
            order.CustomerName = Confirmation.ShipToCustomer.Name;
            order.CustomerAddress = Confirmation.ShipToCustomer.Address1;
            order.CustomerCity = Confirmation.ShipToCustomer.City;
            order.CustomerState = Confirmation.ShipToCustomer.LocalizedState;
            order.CustomerPostalCode = Confirmation.ShipToCustomer.PostalCode;
            order.CustomerCountry = Confirmation.ShipToCustomer.LocalizedCountry;
            order.CreatedDate = DateTime.Now;
            order.IsCancelled = false;
            // The order counts as matched unless its confirmation is blank.
            order.IsMatched = !IsBlank;
            order.OrderStatus = Proxy.Current.Get<ISparePartOrderStatusProcess>().GetSparePartOrderStatusByCode("W");

            // Fetched once before the loop, so every detail line of this order gets the same
            // suffix.
            int partOrderNumber = process.GetHighestPartNumber(Confirmation.AssignmentId);

            OrderSpareParts.ForEach(y =>
            {
                // Lines with zero or null quantity are skipped, as are parts the server does not
                // return.
                if (y.QuantityTaken > 0)
                {
                    ISparePart sparePart = Proxy.Current.Get<ISparePartProcess>().GetSparePart(new Identifier<ISparePart>(y.EntityId), ReferenceData.Instance.Language.TwoLetterCode);
                    if (sparePart != null)
                    {
                        // The suffix is the number padded to three digits, so 7 becomes "007" and
                        // assignment "A1" yields "A1-007"; longer numbers such as 1234 stay
                        // unpadded.
                        string partOrderIdSufix = partOrderNumber.ToString().PadLeft(3, '0');
                        // SSTCode takes the code of the first current service, or null when there
                        // is none.
                        SparePartOrderDetail sparePartDetail = new SparePartOrderDetail
                        {
                            SparePart = sparePart,
                            Quantity = y.QuantityTaken.Value,
                            SSTCode = Confirmation.CurrentServices.FirstOrDefault()?.Code,
                            PartOrderId = Confirmation.AssignmentId + "-" + partOrderIdSufix
                        };
                        order.SpareParts.Add(sparePartDetail);
                    }
                }
            });

            // The whole order with all its detail lines is sent in one call.
            process.AddUpdateSparePartsOrder(order);
        }
    }
}
