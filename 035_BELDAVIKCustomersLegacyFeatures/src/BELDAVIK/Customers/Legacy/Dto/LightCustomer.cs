/*
 * Wraps one customer data row for display: the constructor copies each column, turning DBNull into
 * null, and the Displayed properties show a proposed value wherever one has text, falling back to
 * the current value otherwise. Country and state/province are also mapped through the shared
 * reference data to a localized description. Equality and hashing use CustomerId alone. A lazily
 * built command raises an event asking to show this customer's devices.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.Core;
using DSMUtilities;
using VALTEMEX.WPF.Core;

namespace BELDAVIK.Customers.Legacy.Dto
{
	public class LightCustomer
	{
		#region Fields
		/// <summary>
		/// Created on the first read of ViewCustomerDevicesCommand and reused on every later read.
		/// </summary>
		private VALTEMEX.WPF.Core.DelegateCommand _viewCustomerDevicesCommand;
		#endregion
		/// <summary>
		/// Every listed column must exist in the row's table and hold either a string or DBNull,
		/// because each value is cast to string. Mapping DBNull to null first lets empty columns
		/// cast cleanly.
		/// </summary>
		public LightCustomer(DataRow dr)
		{
			CustomerId = (string)GetNullDataObject(dr["CustomerID"]);
			Name = (string)GetNullDataObject(dr["CustomerName"]);
			Name2 = (string)GetNullDataObject(dr["CustomerName2"]);
			Name3 = (string)GetNullDataObject(dr["CustomerName3"]);
			StreetAddress = (string)GetNullDataObject(dr["StreetAddress1"]);
			StreetAddress2 = (string)GetNullDataObject(dr["StreetAddress2"]);
			City = (string)GetNullDataObject(dr["City"]);
			StateProvince = (string)GetNullDataObject(dr["StateProvince"]);
			PostalCode = (string)GetNullDataObject(dr["PostalCode"]);
			Country = (string)GetNullDataObject(dr["Country"]);
			// Only the presence of a change id matters. Any non-null id gives "Yes", while a
			// DBNull id leaves null rather than "No".
			ChangesExist = (GetNullDataObject(dr["ProposedCustomerChangeID"]) != null) ? "Yes" : null;
			ProposedName = (string)GetNullDataObject(dr["ProposedCustomerName"]);
			ProposedName2 = (string)GetNullDataObject(dr["ProposedCustomerName2"]);
			ProposedName3 = (string)GetNullDataObject(dr["ProposedCustomerName3"]);
			ProposedStreetAddress = (string)GetNullDataObject(dr["ProposedStreetAddress"]);
			ProposedStreetAddress2 = (string)GetNullDataObject(dr["ProposedStreetAddress2"]);
			ProposedCity = (string)GetNullDataObject(dr["ProposedCity"]);
			ProposedStateProvince = (string)GetNullDataObject(dr["ProposedStateProvince"]);
			ProposedPostalCode = (string)GetNullDataObject(dr["ProposedPostalCode"]);
			ProposedCountry = (string)GetNullDataObject(dr["ProposedCountry"]);
		}

        public string CustomerId { get; set; }
    
        public string Name { get; set; }
    
        public string Name2 { get; set; }
    
        public string Name3 { get; set; }
    
        public string StreetAddress { get; set; }
    
        public string StreetAddress2 { get; set; }
    
        public string City { get; set; }
    
        public string StateProvince { get; set; }
    
        public string PostalCode { get; set; }
    
        public string Country { get; set; }

        public string ChangesExist { get; set; }
    
        public string ProposedName { get; set; }
    
        public string ProposedName2 { get; set; }
    
        public string ProposedName3 { get; set; }
    
        public string ProposedStreetAddress { get; set; }
    
        public string ProposedStreetAddress2 { get; set; }
    
        public string ProposedCity { get; set; }
    
        public string ProposedStateProvince { get; set; }
    
        public string ProposedPostalCode { get; set; }
    
        public string ProposedCountry { get; set; }

		/// <summary>
		/// The proposed value wins only when it has non-whitespace text. For example, ProposedName
		/// "  " with Name "A" yields "A".
		/// </summary>
		public string DisplayedName => string.IsNullOrWhiteSpace(ProposedName) ? Name : ProposedName;
		public string DisplayedName2 => string.IsNullOrWhiteSpace(ProposedName2) ? Name2 : ProposedName2;
		public string DisplayedName3 => string.IsNullOrWhiteSpace(ProposedName3) ? Name3 : ProposedName3;
		public string DisplayedStreetAddress => string.IsNullOrWhiteSpace(ProposedStreetAddress) ? StreetAddress : ProposedStreetAddress;
		public string DisplayedStreetAddress2 => string.IsNullOrWhiteSpace(ProposedStreetAddress2) ? StreetAddress2 : ProposedStreetAddress2;
		public string DisplayedCity => string.IsNullOrWhiteSpace(ProposedCity) ? City : ProposedCity;
		public string DisplayedPostalCode => string.IsNullOrWhiteSpace(ProposedPostalCode) ? PostalCode : ProposedPostalCode;
		public string DisplayedCountry
		{
			get
			{
				var country = !string.IsNullOrWhiteSpace(ProposedCountry) ? ProposedCountry : Country;
				// The first country whose Description equals the chosen text supplies its
				// localized form. With no match, the raw text is returned unchanged, including
				// null.
				return ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description == country)?.LocalizedDescription ?? country;
			}
		}
		public string DisplayedStateProvince
		{
			get
			{
				var state = !string.IsNullOrWhiteSpace(ProposedStateProvince) ? ProposedStateProvince : StateProvince;
				// The lookup works the same way as the country lookup, but runs against the
				// state/province list.
				return ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description == state)?.LocalizedDescription ?? state;
			}
		}

	    /// <summary>
	    /// Converts DBNull to null so the constructor's casts and null checks work. Every other
	    /// value passes through unchanged.
	    /// </summary>
	    private static object GetNullDataObject(object data)
		{
			if (data == DBNull.Value)
				return null;
			return data;
		}

		/// <summary>
		/// Two instances are equal when their CustomerIds match, which includes the case where both
		/// ids are null.
		/// </summary>
		public override bool Equals(object obj)
		{
			var u = obj as LightCustomer;
			return (u != null && CustomerId == u.CustomerId);
		}

		/// <summary>
		/// Agrees with Equals: equal ids give equal hashes, and a null id hashes to 0.
		/// </summary>
		public override int GetHashCode() => CustomerId?.GetHashCode() ?? 0;

		public ICommand ViewCustomerDevicesCommand => _viewCustomerDevicesCommand ?? (_viewCustomerDevicesCommand = new DelegateCommand(ViewDevices));
		/// <summary>
		/// Runs when the command executes and sends this customer's id through the current event
		/// manager's show-devices event.
		/// </summary>
		private void ViewDevices()
		{
			EventManager.Current.RaiseShowCustomerDevices(CustomerId);
		}
	}
}
