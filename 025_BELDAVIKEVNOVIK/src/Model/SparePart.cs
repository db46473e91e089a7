/*
 * Backs one spare part row of the assignment wizard with change-notifying properties, and keeps a
 * list of serial-number entries sized to the requested quantity. Entries loaded from the service
 * are read-only and count toward QuantityDB, so the list holds QuantityDB plus Quantity items.
 * Changing Quantity resizes the list through InitSerialNumbers. The AddSerialNumbers command opens
 * a popup on this same object, snapshots the entries first, and either publishes the selected
 * serials to the wizard or rolls the entries back. Which of the two happens depends on whether the
 * Close command set _saveSerials before the popup closed.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Features.SpareParts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.WPF.Core;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;

namespace BELDAVIK.EVNOVIK.Model
{
    public class SparePart : ValidatedViewModel
    {
        /// <summary>
        /// Requested number of serials for the assignment; it is null until set, and while null the
        /// resizing comparisons in InitSerialNumbers are all false.
        /// </summary>
        private int? _quantity;
        private IEnumerable<SSTSerialNumberPair> _sNUsedInDiffSSTs;
        private string _partNumber;
        /// <summary>
        /// Count of serials the service returned for this part, set by GetSerialNumbers; those
        /// entries sit read-only at the front of SerialNumbers.
        /// </summary>
        private int? _quantityDB;
        private List<TrackingInfo> _trackingNumbers;
        /// <summary>
        /// Entries saved before a reload. GetSerialNumbers uses them to carry over AddToAssignment
        /// flags, and InitSerialNumbers puts the unmatched leftovers into empty editable slots.
        /// </summary>
        private List<SparePartSerialNumber> restoredSerialNumbers;
        /// <summary>
        /// Set only by the Close command and read after the popup returns; the command resets it to
        /// false, so each opening starts out as a cancel.
        /// </summary>
        private bool _saveSerials;

        /// <summary>
        /// The string properties start as empty strings, so their ordinal-equality guards compare
        /// against "" rather than null. SerialNumbers stays null until InitSerialNumbers or
        /// GetSerialNumbers fills it.
        /// </summary>
        public SparePart()
        {   
            this.PartNumber = "";
            this.Location = "";
            this.Description = "";
            this.DeviceSerialNumber = "";
            this.SstNumber = "";
            restoredSerialNumbers = new List<SparePartSerialNumber>();
            TrackingNumbers = new List<TrackingInfo>();
            this.InitValidation();
            this.AddSerialNumbers = new DelegateCommand(() =>
            {
                // Finds the open wizard window and takes its DataContext. Both the wizard view
                // model and the serials already used elsewhere come from there, and either may be
                // missing.
                var window = WPFWindowManager.Instance.GetCurrentWindowFromView(EVNOVIKViewList.AssignmentWizard);
                INotifyPropertyChanged currentWindowsModel = null;
                if (window != null)
                {
                    currentWindowsModel = window.DataContext as INotifyPropertyChanged;
                }
                var assignmentVm =  currentWindowsModel as AssignmentWizardViewModel;

                if (assignmentVm != null)
                {
                    // Publishes the wizard's used-serial pairs on this object before the popup
                    // opens, since the popup is shown with this object as its model.
                    SNUsedInDiffSSTs = 
                        assignmentVm.UsedSerialNumbers;
                }

                // Copies values, not references, because the popup edits the same
                // SparePartSerialNumber objects held in SerialNumbers. The snapshot lets a cancel
                // restore both fields of each entry.
                List<SparePartSerialNumber> currentlySelected = new List<SparePartSerialNumber>();
                this.SerialNumbers.ForEach(h => { currentlySelected.Add(new SparePartSerialNumber {SerialNumber = h.SerialNumber, AddToAssignment = h.AddToAssignment}); });
                // The code after this call reads _saveSerials, which only Close sets, so it relies
                // on this call returning once the popup has closed.
                WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.SparePartsSerialNumbersPopup, this, currentWindowsModel);
                // Saving needs both the Close command and a wizard view model. If either is
                // missing, the else branch runs and the entries are rolled back.
                if (_saveSerials && assignmentVm != null)
                {
                    this.SerialNumbers.Where(x => x.AddToAssignment).ForEach(h =>  
                    { 
                        // Adds a pair only when no existing pair already carries this serial, so
                        // reopening the popup does not duplicate entries. Device serial and SST
                        // number come from the entry's owning part.
                        if(assignmentVm.UsedSerialNumbers.Count(x => x.SparePartSerialNumber == h.SerialNumber) == 0)
                        {
                            assignmentVm.UsedSerialNumbers.Add(
                                new SSTSerialNumberPair
                                {
                                    DeviceSerialNumber = h.SparePart.DeviceSerialNumber,
                                    SstNumber = h.SparePart.SstNumber,
                                    SparePartSerialNumber = h.SerialNumber
                                }
                                );        
                        }                        
                    });
                    
                }
                else
                {
                    // Restores by index, so it assumes the popup left the number and order of
                    // entries unchanged.
                    for (int i = 0; i < this.SerialNumbers.Count; i++)
                    {
                        SerialNumbers[i].SerialNumber = currentlySelected[i].SerialNumber;
                        SerialNumbers[i].AddToAssignment = currentlySelected[i].AddToAssignment;
                    }
                }

                _saveSerials = false;
                RaisePropertyChanged(() => IsSerializedSparePartValid);
            });

            // Marks the popup result as a save before closing. Closing the window any other way
            // leaves _saveSerials false, which makes AddSerialNumbers roll back.
            this.Close = new DelegateCommand(() =>
            {
                _saveSerials = true;
                WPFWindowManager.Instance.CloseWindow(this);
            }, () =>
            {
                // Close can run only while the selected serials are unique and non-blank.
                return this.AllPartsValid;
            });

        }

        public IEnumerable<SSTSerialNumberPair> SNUsedInDiffSSTs
        {
            get
            {
                return _sNUsedInDiffSSTs;
            }
            set
            {
                // Compares by reference, so handing over the same collection again raises no
                // notification even if its contents changed.
                if (_sNUsedInDiffSSTs == value)
                {
                    return;
                }

                _sNUsedInDiffSSTs = value;
                RaisePropertyChanged("SNUsedInDiffSSTs");
            }
        }

        /// <summary>
        /// A serial counts only when AddToAssignment is set. For example, selected "A","A" forms a
        /// group of 2 and fails. Selected "A","B" passes the grouping but fails if either is
        /// whitespace. With nothing selected both All checks are true.
        /// </summary>
        public bool AllPartsValid
        {
            get {
                if (SerialNumbers.Where(u=> u.AddToAssignment).GroupBy(x => x.SerialNumber).Select(gr => new { Key = gr.Key, Count = gr.Count() }).All(g => g.Count == 1))
                {
                    return SerialNumbers.Where(u => u.AddToAssignment).All(x => !string.IsNullOrWhiteSpace(x.SerialNumber));
                }

                return false;
            }      
        }
        public string PartNumber
        {
            get
            {
                return _partNumber;
            }
            set
            {
                if (string.Equals(_partNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _partNumber = value;
                RaisePropertyChanged("PartNumber");
            }
        }

        public int? QuantityDB
        {
            get
            {
                return _quantityDB;
            }
            set
            {
                if (Equals(_quantityDB, value))
                {
                    return;
                }
                _quantityDB = value;
                RaisePropertyChanged("QuantityDB");
            }
        }

        /// <summary>
        /// Quantity drives the sizing of SerialNumbers; InitSerialNumbers runs after the
        /// notifications on every change.
        /// </summary>
        public int? Quantity
        {
            get { return _quantity; }
            set
            {
                if (Equals(_quantity, value))
                {
                    return;
                }

                _quantity = value;
                RaisePropertyChanged("EnterSerialNumber");
                RaisePropertyChanged("IsSerializedSparePartValid");
                RaisePropertyChanged("Quantity");
                InitSerialNumbers();
            }
        }

        /// <summary>
        /// Reassigning the list also refreshes FirstTrackingNumber; adding to the existing list in
        /// place raises nothing.
        /// </summary>
        public List<TrackingInfo> TrackingNumbers
        {
            get
            {
                return _trackingNumbers;
            }
            set
            {
                if (_trackingNumbers == value)
                {
                    return;
                }

                _trackingNumbers = value;
                RaisePropertyChanged("FirstTrackingNumber");
                RaisePropertyChanged("TrackingNumbers");
            }
        }

        /// <summary>
        /// Pass loadSerialNumbers to re-read the database serials even when a list already exists.
        /// Otherwise the service is called only when SerialNumbers is null. Nothing happens for
        /// parts that are not serialized.
        /// </summary>
        public void InitSerialNumbers(bool loadSerialNumbers = false)
        {
            if (SerialNumbers != null)
            {
                // Shallow copy of the current entries, taken before GetSerialNumbers replaces the
                // list, so their flags and values can be carried over.
                restoredSerialNumbers = new List<SparePartSerialNumber>(SerialNumbers);
            }

            if (IsSerialized)
            {
                if (SerialNumbers == null || loadSerialNumbers)
                {
                    GetSerialNumbers();
                }

                //Change number of elements
                //first, add loaded serial numbers which are read only and are in DB
                //then, if serial numbers from DB are fewer than wanted quantity, create new items
                //else, remove new item (which might be empty or filled with content added by user)
                //extract serialNumbers which are written by user

                if (SerialNumbers.Count - QuantityDB > Quantity)
                {
                    // Sorts read-only entries first, then editable ones by serial descending,
                    // which puts empty serials last. Removing from the end then drops blank
                    // editable entries before filled ones. The setter raises the list-dependent
                    // notifications.
                    this.SerialNumbers =
                        this.SerialNumbers.OrderByDescending(x => x.IsReadOnly)
                            .ThenByDescending(y => y.SerialNumber)
                            .ToList();

                    // Example: QuantityDB 3 and 5 entries with Quantity lowered to 1. Since 5-3=2
                    // exceeds 1, one entry is removed from the end, leaving 4.
                    while (SerialNumbers.Count - QuantityDB > Quantity)
                    {
                        SerialNumbers.RemoveAt(SerialNumbers.Count-1);
                    }
                }

                // Example: QuantityDB 3, 3 entries and Quantity 2. Since 3-3=0 is below 2, two
                // blank, unselected entries are appended, giving 5. If QuantityDB or Quantity is
                // null, both loops are skipped.
                while (SerialNumbers.Count - QuantityDB < Quantity)
                {
                    var serial = new SparePartSerialNumber {SerialNumber = string.Empty, SparePart = this};
                    serial.AddToAssignment = false;
                    SerialNumbers.Insert(SerialNumbers.Count, serial);
                }

                if (loadSerialNumbers)
                {
                    // Leftovers are entries GetSerialNumbers did not match to a database serial.
                    // Each one in turn fills the first editable slot that has an empty serial and
                    // is marked selected. Any leftover that finds no free slot is lost when the
                    // list is cleared.
                    for (int i = 0; i < restoredSerialNumbers.Count; i++)
                    {
                        var serial = SerialNumbers.FirstOrDefault(t => !t.IsReadOnly && string.IsNullOrEmpty(t.SerialNumber));
                        if (serial != null)
                        {
                            serial.SerialNumber = restoredSerialNumbers[i].SerialNumber;
                            serial.AddToAssignment = true;
                        }
                    }
                    restoredSerialNumbers.Clear();
                }

                // Signals IsValid from the base class after any resize or restore.
                RaisePropertyChanged(() => IsValid);
            }
        }

        /// <summary>
        /// Replaces SerialNumbers with an empty list through the setter first, so the notifications
        /// fire before the entries are added. Adding the entries afterwards raises nothing further.
        /// </summary>
        public void GetSerialNumbers()
        {
            this.SerialNumbers = new List<SparePartSerialNumber>();
            // Asks the serial-number process, through the proxy factory, for every serial stored
            // for this PartNumber.
            IList<ISparePartSerialNumber> spList =
                DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartSerialNumberProcess>()
                    .Call(y => y.GetAllSerialNumbersForSparePart(this.PartNumber));
            // The stored count becomes QuantityDB, which InitSerialNumbers subtracts before
            // comparing with Quantity.
            QuantityDB = spList.Count;
            if (spList != null && spList.Count > 0)
            {
                spList.ForEach(
                    y => {
                        var sn = new SparePartSerialNumber
                        {
                            SerialNumber = y.SerialNumber,
                            IsReadOnly = true,
                            SparePart = this
                        };
                        sn.AddToAssignment = false;
                        // Matches by serial text against the saved entries and keeps the earlier
                        // selection flag. The match is then removed so InitSerialNumbers does not
                        // also place it in an editable slot.
                        var existing = restoredSerialNumbers.FirstOrDefault(x => x.SerialNumber == sn.SerialNumber);
                        if (existing != null)
                        {
                            sn.AddToAssignment = existing.AddToAssignment;
                            restoredSerialNumbers.Remove(existing);
                        }
                        this.SerialNumbers.Add(sn);
                    });
            }
        }


        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        private bool _descriptionUpdated;
        public bool DescriptionUpdated
        {
            get
            {
                return _descriptionUpdated;
            }
            set
            {
                if (Equals(_descriptionUpdated, value))
                {
                    return;
                }

                _descriptionUpdated = value;
                RaisePropertyChanged("DescriptionUpdated");
            }
        }

        private string _location;

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (string.Equals(_location, value, StringComparison.Ordinal))
                {
                    return;
                }

                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        /// <summary>
        /// Lists the selected serials joined by commas, e.g. "A,C". It gives an empty string when
        /// the list is null or empty. Its notification is raised only when SerialNumbers is
        /// reassigned.
        /// </summary>
        public string SerialNumbersTaken
        {
            get {
                if (SerialNumbers == null || !SerialNumbers.Any())
                    return string.Empty;
                return string.Join(",", SerialNumbers.Where(x => x.AddToAssignment).Select(x => x.SerialNumber));
            }
        }

        /// <summary>
        /// Localized yes/no text for CustomerOwned; the CustomerOwned setter raises this name too.
        /// </summary>
        public string IsCustomerOwned
        {
            get { return CustomerOwned ? TranslationDictionary.GetText("COMMON_YES") : TranslationDictionary.GetText("COMMON_NO"); }
        }

        private string _deviceSerialNumber;
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set
            {
                if (string.Equals(_deviceSerialNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _deviceSerialNumber = value;
                RaisePropertyChanged("DeviceSerialNumber");
            }
        }

        private bool _needsReplenished;
        public bool NeedsReplenished
        {
            get { return _needsReplenished; }
            set
            {
                if (Equals(_needsReplenished, value))
                {
                    return;
                }

                _needsReplenished = value;
                RaisePropertyChanged("NeedsReplenished");
            }
        }

        private string _sstNumber;
        public string SstNumber
        {
            get { return _sstNumber; }
            set
            {
                if (string.Equals(_sstNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sstNumber = value;
                RaisePropertyChanged("SstNumber");
            }
        }

        private bool _partDoesNotExist;
        public bool PartDoesNotExist
        {
            get { return _partDoesNotExist; }
            set
            {
                if (Equals(_partDoesNotExist, value))
                {
                    return;
                }

                _partDoesNotExist = value;
                RaisePropertyChanged("PartDoesNotExist");
            }
        }

        private string _uoM;
        public string UoM
        {
            get { return _uoM; }
            set
            {
                if (string.Equals(_uoM, value, StringComparison.Ordinal))
                {
                    return;
                }

                _uoM = value;
                RaisePropertyChanged("UoM");
            }
        }

        private bool? _recommendedCarry;
        public bool? RecommendedCarry
        {
            get { return _recommendedCarry; }
            set
            {
                if (Equals(_recommendedCarry, value))
                {
                    return;
                }

                _recommendedCarry = value;
                RaisePropertyChanged("RecommendedCarry");
            }
        }

        private long _availableQuantity;
        public long AvailableQuantity
        {
            get { return _availableQuantity; }
            set
            {
                if (Equals(_availableQuantity, value))
                {
                    return;
                }

                _availableQuantity = value;
                RaisePropertyChanged("AvailableQuantity");
            }
        }

        private long _entityId;
        public long EntityId
        {
            get { return _entityId; }
            set
            {
                if (Equals(_entityId, value))
                {
                    return;
                }

                _entityId = value;
                RaisePropertyChanged("EntityId");
            }
        }

        private int? _quantityTaken;
        public int? QuantityTaken
        {
            get
            {
               return _quantityTaken;
            }
            set
            {
                if (Equals(_quantityTaken, value))
                {
                    return;
                }
                _quantityTaken = value;
                RaisePropertyChanged("QuantityTaken");
            }
        }

        private string _trackingNumber;
        public string TrackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                if (string.Equals(_trackingNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _trackingNumber = value;
                RaisePropertyChanged("TrackingNumber");
            }
        }

        private bool _isSerialized;
        public bool IsSerialized
        {
            get
            {
                return _isSerialized;
            }
            // Also raises IsSerializedSparePartValid, whose result depends on this flag.
            set
            {
                if (Equals(_isSerialized, value))
                {
                    return;
                }
                _isSerialized = value;
                RaisePropertyChanged("IsSerializedSparePartValid");
                RaisePropertyChanged("IsSerialized");
            }
        }

        public string SerializedPartToolTipMsg
        {
            get
            {
                return TranslationDictionary.GetText("EVNOVIK_SERIALIZEDPART_TOOLTIP");
            }
        }

        private bool _customerOwned;
        public bool CustomerOwned
        {
            get
            {
                return _customerOwned;
            }
            set
            {
                if (Equals(_customerOwned, value))
                {
                    return;
                }

                _customerOwned = value;
                RaisePropertyChanged("IsCustomerOwned");
                RaisePropertyChanged("CustomerOwned");
            }
        }

        private List<SparePartSerialNumber> _serialNumbers;
        public List<SparePartSerialNumber> SerialNumbers
        {
            get
            {
                return _serialNumbers;
            }
            // Only reassignment raises the dependent notifications; edits to entries inside the
            // list do not.
            set
            {
                if (_serialNumbers == value)
                {
                    return;
                }

                _serialNumbers = value;
                RaisePropertyChanged("AllPartsValid");
                RaisePropertyChanged("IsSerializedSparePartValid");
                RaisePropertyChanged("SerialNumbersTaken");
                RaisePropertyChanged("SerialNumbers");
            }
        }

        public ICommand AddSerialNumbers
        {
            get
            {
                return _addSerialNumbers;
            }
            set
            {
                if (_addSerialNumbers == value)
                {
                    return;
                }

                _addSerialNumbers = value;
                RaisePropertyChanged("AddSerialNumbers");
            }
        }

        /// <summary>
        /// Formats the localized prompt with Quantity; the Quantity setter raises this name so the
        /// text follows the count.
        /// </summary>
        public string EnterSerialNumber
        {
            get { return String.Format(DSMUtilities.Localization.TranslationSupport.GetText("TRACKINGORDERS_ENTERSERIALNUMBER"), Quantity); }
        }

        public ICommand Close
        {
            get
            {
                return _close;
            }
            set
            {
                if (_close == value)
                {
                    return;
                }

                _close = value;
                RaisePropertyChanged("Close");
            }
        }

        private bool _isNLag;
        private ICommand _addSerialNumbers;
        private ICommand _close;
        private int? _quantityInInventory;

        public bool IsSerializedSparePartValid
        {
            // Non-serialized parts always pass. Serialized parts need exactly Quantity selected
            // entries that also pass AllPartsValid. For example, Quantity 2 with "A" and "B"
            // selected is true. A null Quantity never equals the count, so it is false.
            get { return IsSerialized ? SerialNumbers != null && SerialNumbers.Count(y => y.AddToAssignment) == Quantity && AllPartsValid : true; }
        }

        public int? QuantityInInventory
        {
            get
            {
                return _quantityInInventory;
            }
            set
            {
                if (Equals(_quantityInInventory, value))
                {
                    return;
                }
                _quantityInInventory = value;
                RaisePropertyChanged("QuantityInInventory");
            }
        }

        public string FirstTrackingNumber
        {
            // Picks the tracking number that sorts first by Number. It gives an empty string when
            // the list is null or empty.
            get { return TrackingNumbers != null && TrackingNumbers.Count > 0 ? TrackingNumbers.OrderBy(x => x.Number).First().Number : string.Empty; }
        }

        public bool IsNLag
        {
            get
            {
                return _isNLag;
            }
            set
            {
                if (Equals(_isNLag, value))
                {
                    return;
                }

                _isNLag = value;
                RaisePropertyChanged("IsNLag");
            }
        }
    }
}
