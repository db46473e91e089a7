/*
 * Holds device-list filter state, adding seven text filters on top of the base filter view model.
 * Each setter stores the text and raises a filter property change so the listener given to the
 * constructor can refilter. GetFilterConditions adds one predicate for each non-empty filter, and
 * every one is a prefix match. IsFiltered and ClearFilters cover the same seven fields together
 * with the base class's own.
 */
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.WPF.Core.Attributes;
using System;
using System.Collections.Generic;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
	public class DeviceListFilterViewModel<T> : BaseDeviceListFilterViewModel<T> where T : ILightDevice
	{
		public DeviceListFilterViewModel(INotifyFilterPropertyChangedListener listener = null)
            : base(listener)
		{
		}

		public override List<Func<T, bool>> GetFilterConditions()
		{
			// Predicates are appended to the list from the base, and that same list is returned.
			var baseConds = base.GetFilterConditions();

			// Both sides are lower-cased with the invariant culture, so "ab" matches "AB123". The
			// predicates read the fields when they run, not when they are built.
			if (!string.IsNullOrEmpty(_displayedSerialNumber)) baseConds.Add(x => x.DisplayedSerialNumber.ToLowerInvariant().StartsWith(_displayedSerialNumber.ToLowerInvariant()));
			if (!string.IsNullOrEmpty(_displayedCustomerName)) baseConds.Add(x => x.DisplayedCustomerName.StartsWith(_displayedCustomerName, StringComparison.InvariantCultureIgnoreCase));
			if (!string.IsNullOrEmpty(_customerID)) baseConds.Add(x => x.DisplayedCustomerLocationNumber.StartsWith(_customerID, StringComparison.InvariantCultureIgnoreCase));
			// These checks exclude devices whose value is null or empty whenever this filter is
			// set.
			if (!string.IsNullOrEmpty(_modelName)) baseConds.Add(x => !string.IsNullOrEmpty(x.ModelName) && x.ModelName.StartsWith(_modelName, StringComparison.InvariantCultureIgnoreCase));
			// Emptiness is tested on ModelType, but the text is matched against
			// ModelTypeTranslation, so the user filters by the translated type.
			if (!string.IsNullOrEmpty(_modelType)) baseConds.Add(x => !string.IsNullOrEmpty(x.ModelType) && x.ModelTypeTranslation.StartsWith(_modelType, StringComparison.InvariantCultureIgnoreCase));
			if (!string.IsNullOrEmpty(_manufacturerName)) baseConds.Add(x => !string.IsNullOrEmpty(x.ManufacturerName) && x.ManufacturerName.StartsWith(_manufacturerName, StringComparison.InvariantCultureIgnoreCase));
			// Filter text starting with "y" or "Y" keeps devices whose ChangesExist starts with an
			// uppercase "Y". Text starting with a space keeps devices with null or empty
			// ChangesExist. Any other text matches no device. For example, "yes" keeps "Y" and " "
			// keeps "".
			if (!string.IsNullOrEmpty(_changesExist)) baseConds.Add(x => (_changesExist.ToLowerInvariant().StartsWith("y") && x.ChangesExist != null && x.ChangesExist.StartsWith("Y")) || (_changesExist.StartsWith(" ") && string.IsNullOrEmpty(x.ChangesExist)));

			return baseConds;
		}

		public override bool IsFiltered
		{
			// True when the base reports filtering or any of the seven text fields is non-empty.
			get { return (base.IsFiltered || (!string.IsNullOrEmpty(_customerID)) || (!string.IsNullOrEmpty(_displayedCustomerName)) || (!string.IsNullOrEmpty(_displayedSerialNumber)) || (!string.IsNullOrEmpty(_manufacturerName)) || (!string.IsNullOrEmpty(_changesExist)) || !string.IsNullOrEmpty(_modelName) || !string.IsNullOrEmpty(_modelType)); }
		}

		public override void ClearFilters()
		{
			// The base is cleared first. Each field is then reset through its property so that
			// every reset raises its own filter change.
			base.ClearFilters();
			DisplayedCustomerName = null;
			CustomerID = null;
			DisplayedSerialNumber = null;
			ManufacturerName = null;
			ModelName = null;
			ChangesExist = null;
			ModelType = null;
		}

		private string _displayedSerialNumber;
		/// <summary>
		/// Every property below follows the same pattern: store the value, then notify through
		/// RaiseFilterPropertyChanged. The FilterProperty attribute marks them as filter inputs.
		/// </summary>
		[FilterProperty]
		public string DisplayedSerialNumber
		{
			get { return _displayedSerialNumber; }
			set
			{
				_displayedSerialNumber = value;
				RaiseFilterPropertyChanged(() => DisplayedSerialNumber);
			}
		}

		private string _displayedCustomerName;
		[FilterProperty]
		public string DisplayedCustomerName
		{
			get { return _displayedCustomerName; }
			set
			{
				_displayedCustomerName = value;
				RaiseFilterPropertyChanged(() => DisplayedCustomerName);
			}
		}

		private string _customerID;
		[FilterProperty]
		public string CustomerID
		{
			get { return _customerID; }
			set
			{
				_customerID = value;
				RaiseFilterPropertyChanged(() => CustomerID);
			}
		}

		private string _modelName;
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

		private string _modelType;
		[FilterProperty]
		public string ModelType
		{
			get { return _modelType; }
			set
			{
				_modelType = value;
				RaiseFilterPropertyChanged(() => ModelType);
			}
		}

		private string _manufacturerName;
		[FilterProperty]
		public string ManufacturerName
		{
			get { return _manufacturerName; }
			set
			{
				_manufacturerName = value;
				RaiseFilterPropertyChanged(() => ManufacturerName);
			}
		}

		private string _changesExist;
		[FilterProperty]
		public string ChangesExist
		{
			get { return _changesExist; }
			set
			{
				_changesExist = value;
				RaiseFilterPropertyChanged(() => ChangesExist);
			}
		}
	}

}
