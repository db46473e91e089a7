/*
 * Keeps ten text filters for a device list of type T and turns them into match tests. Each
 * property setter stores its value, raises PropertyChanged, then calls the optional listener so
 * the owner can react to the edit. GetFilterConditions adds one predicate per non-empty filter; a
 * device passes a predicate when its matching field is non-empty and starts with the filter text,
 * ignoring case. IsFiltered reports whether any filter has text, ClearFilters nulls every filter
 * through the setters, and ClearFiltersCommand ties the two together.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Attributes;
using VALTEMEX.WPF.Core;

namespace BELDAVIK.Devices.Legacy.ViewModel
    {
    public class BaseDeviceListFilterViewModel<T> : DSMBaseViewModel where T : IBaseDeviceListDevice
        {
        #region Fields

        /// <summary>
        /// Optional; when null, filter edits raise only PropertyChanged.
        /// </summary>
        private readonly INotifyFilterPropertyChangedListener _notifyFilterPropertyChangedListener;

        private string _serialNumber;

        private string _assetNumber;
        private string _modelName;
        private string _referenceProductDescription;
        private string _building;
        private string _floor;
        private string _room;
        private string _altAssetNumber;
        private string _department;
        private string _system;

        #endregion

        #region Constructor

        /// <summary>
        /// The listener may be omitted, in which case no filter change callback is made.
        /// </summary>
        public BaseDeviceListFilterViewModel(INotifyFilterPropertyChangedListener listener = null)
            {
            _notifyFilterPropertyChangedListener = listener;
            }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Null and empty filters are skipped, so with no text set the returned list is empty. The
        /// lambdas read the fields when invoked, not when built, so a list kept after a filter edit
        /// uses the new text.
        /// </summary>
        public virtual List<Func<T, bool>> GetFilterConditions()
            {
            var lst = new List<Func<T, bool>>();

            // Serial number lowercases both sides with the invariant culture and then calls the
            // one-argument StartsWith, while the other fields compare with
            // InvariantCultureIgnoreCase. Example: filter "ab" passes "AB12" but not "XAB1" or a
            // null serial.
            if (!string.IsNullOrEmpty(_serialNumber))
                lst.Add(x => !string.IsNullOrEmpty(x.SerialNumber) && x.SerialNumber.ToLowerInvariant().StartsWith(_serialNumber.ToLowerInvariant()));

            // Same prefix rule for each remaining field: a device whose field is null or empty
            // never passes an active filter on that field.
            if (!string.IsNullOrEmpty(_assetNumber))
                lst.Add(x => !string.IsNullOrEmpty(x.AssetNumber) && x.AssetNumber.StartsWith(_assetNumber, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_modelName))
                lst.Add(x => !string.IsNullOrEmpty(x.ModelName) && x.ModelName.StartsWith(_modelName, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_referenceProductDescription))
                lst.Add(x => !string.IsNullOrEmpty(x.ReferenceProductDescription) && x.ReferenceProductDescription.StartsWith(_referenceProductDescription, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_building))
                lst.Add(x => !string.IsNullOrEmpty(x.Building) && x.Building.StartsWith(_building, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_floor))
                lst.Add(x => !string.IsNullOrEmpty(x.Floor) && x.Floor.StartsWith(_floor, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_room))
                lst.Add(x => !string.IsNullOrEmpty(x.Room) && x.Room.StartsWith(_room, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_altAssetNumber))
                lst.Add(x => !string.IsNullOrEmpty(x.AltAssetNumber) && x.AltAssetNumber.StartsWith(_altAssetNumber, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_department))
                lst.Add(x => !string.IsNullOrEmpty(x.Department) && x.Department.StartsWith(_department, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(_system))
                lst.Add(x => !string.IsNullOrEmpty(x.System) && x.System.StartsWith(_system, StringComparison.InvariantCultureIgnoreCase));

            return lst;
            }

        /// <summary>
        /// Tests the same ten fields as GetFilterConditions, so it is true exactly when that method
        /// would return at least one condition.
        /// </summary>
        public virtual bool IsFiltered =>
            !string.IsNullOrEmpty(_assetNumber) ||
            !string.IsNullOrEmpty(_building) ||
            !string.IsNullOrEmpty(_modelName) ||
            !string.IsNullOrEmpty(_referenceProductDescription) ||
            !string.IsNullOrEmpty(_floor) ||
            !string.IsNullOrEmpty(_room) ||
            !string.IsNullOrEmpty(_serialNumber) ||
            !string.IsNullOrEmpty(_altAssetNumber) ||
            !string.IsNullOrEmpty(_department) ||
            !string.IsNullOrEmpty(_system);

        /// <summary>
        /// Goes through the setters rather than the fields, so each of the ten assignments raises
        /// PropertyChanged and calls the listener: ten callbacks per clear, even when the filters
        /// were already empty.
        /// </summary>
        public virtual void ClearFilters()
            {
            AssetNumber = null;
            Building = null;
            ModelName = null;
            ReferenceProductDescription = null;
            Floor = null;
            Room = null;
            SerialNumber = null;
            AltAssetNumber = null;
            Department = null;
            System = null;
            }

        /// <summary>
        /// Binding clients are told first, then the listener; the caller has already stored the
        /// field, so the listener sees the new value.
        /// </summary>
        protected virtual void RaiseFilterPropertyChanged<TValue>(System.Linq.Expressions.Expression<System.Func<TValue>> propertySelector)
            {
            RaisePropertyChanged(propertySelector);
            if (_notifyFilterPropertyChangedListener != null)
                _notifyFilterPropertyChangedListener.FilterPropertyChanged();
            }

        #endregion

        #region Commands

        /// <summary>
        /// Builds a new command on each read; it can execute only while IsFiltered is true.
        /// </summary>
        public ICommand ClearFiltersCommand => new DelegateCommand(ClearFilters, () => IsFiltered);

        #endregion

        #region Properties

        /// <summary>
        /// Setters do not compare with the old value, so every assignment, even of the same text,
        /// notifies the listener. Setting an empty string acts like null for both filtering and
        /// IsFiltered.
        /// </summary>
        [FilterProperty]
        public string SerialNumber
            {
            get { return _serialNumber; }
            set
                {
                _serialNumber = value;
                RaiseFilterPropertyChanged(() => SerialNumber);
                }
            }

        [FilterProperty]
        public string AssetNumber
            {
            get { return _assetNumber; }
            set
                {
                _assetNumber = value;
                RaiseFilterPropertyChanged(() => AssetNumber);
                }
            }

        [FilterProperty]
        public string ModelName
            {
            get { return _modelName; }
            set
                {
                _modelName = value;
                RaiseFilterPropertyChanged(() => ModelName);
                }
            }

        [FilterProperty]
        public string ReferenceProductDescription
            {
            get { return _referenceProductDescription; }
            set
                {
                _referenceProductDescription = value;
                RaiseFilterPropertyChanged(() => ReferenceProductDescription);
                }
            }

        [FilterProperty]
        public string Building
            {
            get { return _building; }
            set
                {
                _building = value;
                RaiseFilterPropertyChanged(() => Building);
                }
            }

        [FilterProperty]
        public string Floor
            {
            get { return _floor; }
            set
                {
                _floor = value;
                RaiseFilterPropertyChanged(() => Floor);
                }
            }

        [FilterProperty]
        public string Room
            {
            get { return _room; }
            set
                {
                _room = value;
                RaiseFilterPropertyChanged(() => Room);
                }
            }
        [FilterProperty]
        public string AltAssetNumber
            {
            get { return _altAssetNumber; }
            set
                {
                _altAssetNumber = value;
                RaiseFilterPropertyChanged(() => AltAssetNumber);
                }
            }
        [FilterProperty]
        public string Department
            {
            get { return _department; }
            set
                {
                _department = value;
                RaiseFilterPropertyChanged(() => Department);
                }
            }
        /// <summary>
        /// Last filter; like the others it is checked in GetFilterConditions, IsFiltered and
        /// ClearFilters, so adding a filter means updating all three.
        /// </summary>
        [FilterProperty]
        public string System
            {
            get { return _system; }
            set
                {
                _system = value;
                RaiseFilterPropertyChanged(() => System);
                }
            }

        #endregion
        }
    }
