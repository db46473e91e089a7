/*
 * Converts device entities fetched through service proxies into a serializable data-contract
 * model, and writes an edited model back to the service. The entity constructor copies the
 * entity's fields and picks the current or proposed customer. It then swaps the customer's
 * state/province and country for localized descriptions and sets IsWeighing from a model-type
 * instrument lookup. When asked, it also loads a dimensioning, barcode or weighing configuration
 * chosen by the model type key. The static getters wrap service results in this constructor, some
 * inside an open/close extended session. GetFastAllDevices instead maps rows of a DataTable and
 * skips all of those extra lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using Castle.Core.Internal;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace DSMApplication.Service.V1.Models
{
	/// <summary>
	/// Under DataContract only members marked DataMember are serialized, public fields as well as
	/// properties, so the unmarked japaneseCode constant is not part of the contract.
	/// </summary>
	[DataContract]
	public class Device
	{
		[DataMember]
		public long Id { get; set; }

		/// <summary>
		/// Set in two places: the constructor's default configuration branch takes the model's
		/// first weighing configuration, and GetFastAllDevices builds it from the row's
		/// Configuration column.
		/// </summary>
		[DataMember]
		public ModelConfigurationWeighingKeyFields ModelConfigurationWeighingData;

		/// <summary>
		/// The automatic weighing configuration is preferred over the plain one when both exist.
		/// AddUpdate saves this object only when it is non-null.
		/// </summary>
		[DataMember]
		public DeviceConfigurationWeighing DeviceConfigurationWeighingData;

		[DataMember]
		public string CustomerId { get; set; }

		[DataMember]
		public string CustomerName { get; set; }

		[DataMember]
		public string SerialNumber { get; set; }

		[DataMember]
		public string ModelName { get; set; }

		[DataMember]
		public string AlternateModelName { get; set; }

		[DataMember]
		public string Manufacturer { get; set; }

		[Obsolete("Description field no longer exists in database")]
		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string AssetNumber { get; set; }

		[DataMember]
		public string Location { get; set; }

		[DataMember]
		public string Building { get; set; }

		[DataMember]
		public string Floor { get; set; }

		[DataMember]
		public string Room { get; set; }

		[DataMember]
		public string ModelType { get; set; }

		[DataMember]
		public bool DataHasChanged { get; set; }

		/// <summary>
		/// True when the source entity's ServerId is 0.
		/// </summary>
		[DataMember]
		public bool DataIsNew { get; set; }

		/// <summary>
		/// True when the entity carries a proposed customer or a proposed serial number; the fast
		/// row mapping derives it from the matching columns.
		/// </summary>
		[DataMember]
		public bool ChangesExist { get; set; }

		[DataMember]
		public string AlternateAssetId { get; set; }

		[DataMember]
		public string TerminalSerialNumber { get; set; }

		[DataMember]
		public string ProposedSerialNumber { get; set; }

		[DataMember]
		public string SoftwareVersion { get; set; }

		[DataMember]
		public DateTime? WarrantyEndDate;

		[DataMember]
		public DateTime? WarrantyStartDate;

		/// <summary>
		/// True when at least one model-type instrument is found for ModelType, otherwise false.
		/// </summary>
		[DataMember]
		public bool IsWeighing { get; set; }

		/// <summary>
		/// The entity constructor always assigns this, so later code in that constructor reads
		/// Customer without a null check.
		/// </summary>
		[DataMember]
		public Customer Customer { get; set; }

		[DataMember]
		public DateTime? PurchaseDate;

		[DataMember]
		public DateTime? InstallDate { get; set; }

		[DataMember]
		public DateTime? OutOfServiceDate { get; set; }

		[DataMember]
		public DateTime? LastMaintenanceDate { get; set; }

		[DataMember]
		public string LastMaintenanceTechnician { get; set; }

		[DataMember]
		public string MTReferenceProduct { get; set; }

		[DataMember]
		public string ReferenceProductDescription { get; set; }

		[DataMember]
		public string CustomerCostCenter { get; set; }

		[DataMember]
		public string SystemName { get; set; }

		[DataMember]
		public IList<IEnvironmentalFactor> EnvironmentalFactors { get; set; }

		[DataMember]
		public bool LegalForTrade { get; set; }

		[DataMember]
		public string ConfigurationNotes { get; set; }

		[DataMember]
		public List<ServiceEvent> ServiceEvents;

		[DataMember]
		public string DepartmentName { get; set; }

		[DataMember]
		public string iObjectNote1 { get; set; }

		[DataMember]
		public string iObjectNote2 { get; set; }

		[DataMember]
		public string iObjectNote3 { get; set; }

		[DataMember]
		public string SystemRegistrationNumber { get; set; }

		[DataMember]
		public bool IsGenericModel { get; set; }

		[DataMember]
		public DeviceDimensioningConfiguration DimensioningConfiguration { get; set; }

	    [DataMember]
	    public DeviceBarcodeConfiguration BarcodeConfiguration { get; set; }

		private const string japaneseCode = "JPN";

		/// <summary>
		/// Only these six strings start as empty; every other string stays null. GetFastAllDevices
		/// uses this constructor and then overwrites these values, with null where a column holds
		/// DBNull.
		/// </summary>
		public Device()
		{
			CustomerId = "";
			CustomerName = "";
			SerialNumber = "";
			ModelName = "";
			AlternateModelName = "";
			Manufacturer = "";
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so a null device returns an
		/// object whose strings are all null rather than empty. The entity's Model, its
		/// Manufacturer and its ModelType are dereferenced without checks, so a device passed in
		/// must have all three.
		/// </summary>
		public Device(IDevice device, bool loadConfigurationData, bool replaceCustomerWithSuggestedCustomerChange)
		{
			if (device == null) return;

			// The proposed customer is used only when the flag is set and a proposal exists. If
			// the flag is set but no proposal exists, the current customer is used as if the flag
			// were false.
			if (replaceCustomerWithSuggestedCustomerChange && device.ProposedCustomer != null)
			{
				CustomerId = device.ProposedCustomer.CustomerLocationNumber;
				CustomerName = device.ProposedCustomer.Name;
				Customer = new Customer(device.ProposedCustomer, false);
			}
			else
			{
				// With no current customer, CustomerId and CustomerName stay null, but a Customer
				// object is still built from the null entity below.
				if (device.Customer != null)
				{
					CustomerId = device.Customer.CustomerLocationNumber;
					CustomerName = device.Customer.Name;
				}

				Customer = new Customer(device.Customer, false);
			}

			Id = device.EntityId.Id;
			SerialNumber = device.SerialNumber;
			ModelName = device.Model.Name;
			AlternateModelName = device.AlternateModelName;
			Manufacturer = device.Model.Manufacturer.Name;
			AssetNumber = device.AssetNumber;
			Location = device.LocationNotes;
			ModelType = device.Model.ModelType.Name;
			// DataIsNew is true only when ServerId is 0; any other value marks the device as
			// existing.
			DataIsNew = device.ServerId == 0;
			Building = device.Building;
			Floor = device.Floor;
			Room = device.Room;
			AlternateAssetId = device.AlternateAssetID;
			SoftwareVersion = device.SoftwareVersion;
			ChangesExist = (device.ProposedCustomer != null || device.ProposedSerialNumber != null);
			ProposedSerialNumber = device.ProposedSerialNumber;
			WarrantyEndDate = device.WarrantyEndDate;
			WarrantyStartDate = device.WarrantyStartDate;
			PurchaseDate = device.PurchaseDate;
			InstallDate = device.InstallDate;
			OutOfServiceDate = device.OutOfServiceDate;
			LastMaintenanceDate = device.LastMaintenanceDate;
			LastMaintenanceTechnician = device.LastMaintenanceTechnician;
			MTReferenceProduct = device.MTReferenceProduct;
			ReferenceProductDescription = device.ReferenceProductDescription;
			CustomerCostCenter = device.CustomerCostCenter;
			SystemName = device.SystemName;
			EnvironmentalFactors = device.EnvironmentalFactors;
			LegalForTrade = device.LegalForTrade;
			ConfigurationNotes = device.ConfigurationNotes;
			DepartmentName = device.DepartmentName;
			iObjectNote1 = device.iObjectNote1;
			iObjectNote2 = device.iObjectNote2;
			iObjectNote3 = device.iObjectNote3;
			SystemRegistrationNumber = device.SystemRegistrationNumber;
		    IsGenericModel = device.Model.IsGeneric;

		    // The current translation language is passed to both lookups, so the returned
		    // LocalizedDescription values are in that language.
		    var lang = DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code;

		    // need the language version, this was resolving to local in-country settings
		    var countryProxy = Proxy.Current.Factory.CreateProxy<ICountryProcess>();
		    var stateProvinceProxy = Proxy.Current.Factory.CreateProxy<IStateProvinceProcess>();

		    var statProvinces =
		        stateProvinceProxy.Call(x => x.GetAll(lang));
		    
		    var countries = countryProxy.Call(x => x.GetAll(lang));

			// Matching uses the unlocalized Description. For example, a customer country equal to
			// an entry's Description is replaced by that entry's LocalizedDescription. With no
			// match, or with a null value, the original string is kept.
			var stateProvince =
		        statProvinces.FirstOrDefault(x => x.Description == Customer.StateProvince);

			var cntry = countries.FirstOrDefault(x => x.Description == Customer.Country);

            if (stateProvince != null) Customer.StateProvince = stateProvince.LocalizedDescription;
			if (cntry != null) Customer.Country = cntry.LocalizedDescription;

			// The null-conditional access skips customers without a proposed change, and it skips
			// a proposed change whose field is null. It reuses the lists fetched above, so no
			// extra service calls are made.
			if(Customer.ProposedChange?.StateProvince != null)
			{
			    var customerProposedStateProvince = statProvinces.FirstOrDefault(x => x.Description == Customer.ProposedChange.StateProvince);

				if (customerProposedStateProvince != null) Customer.ProposedChange.StateProvince = customerProposedStateProvince.LocalizedDescription;
			}

			if (Customer.ProposedChange?.Country != null)
			{
			    var customerProposedCountry = countries.FirstOrDefault(x => x.Description == Customer.ProposedChange.Country);

				if (customerProposedCountry != null) Customer.ProposedChange.Country = customerProposedCountry.LocalizedDescription;
			}

		    var proxy = Proxy.Current.Factory.CreateProxy<IModelTypeInstrumentProcess>();
		    // The lookup is keyed by the model type's Name, while the configuration switch below
		    // uses the model type's Key.
		    var mtis = proxy.Call(x => x.GetModelTypeInstrumentsByModelName(ModelType));
			if (mtis.Count > 0)
			{
				IsWeighing = true;
			}			
			else
			{
				IsWeighing = false;
			}

		    // Each branch makes one or more extra service calls per device. List methods that pass
		    // true therefore multiply calls by the number of devices. A null result from a lookup
		    // leaves the matching member null.
		    if (loadConfigurationData)
		    {
		        // Only the keys "Dimensioning" and "Barcode" get their own configuration. Every
		        // other key, including unknown ones, falls through to the weighing configuration.
		        switch (device.Model.ModelType.Key)
		        {
		                case "Dimensioning":
		                {
		                    var dimensioningProxy = Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();
		                    var dimensioningConfiguration = dimensioningProxy.Call(x => x.GetDeviceDimensioningConfigurationByDevice(Id));

		                    if (dimensioningConfiguration == null) break;

                            DimensioningConfiguration = new DeviceDimensioningConfiguration(dimensioningConfiguration);
                            break;
                        }
		                case "Barcode":
		                {
		                    var barcodeProxy = Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();
		                    var barcodeConfiguration = barcodeProxy.Call(x => x.GetDeviceBarcodeConfigurationByDevice(Id));

		                    if (barcodeConfiguration == null) break;

                            BarcodeConfiguration = new DeviceBarcodeConfiguration(barcodeConfiguration);
                            break;
                        }
		                default:
		                {
		                    var mwcProxy = Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>();
		                    var dwcProxy = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
		                    var daProxy = Proxy.Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>();

                            // Only the first model weighing configuration is kept; a null or empty
                            // result leaves ModelConfigurationWeighingData null.
                            var configurations = mwcProxy.Call(x => x.GetModelWeighingConfigurationsByModel(device.Model.EntityId));
                            if (configurations != null && configurations.Count > 0)
                            {
                               ModelConfigurationWeighingData = new ModelConfigurationWeighingKeyFields(configurations.FirstOrDefault());
                            }

                            // The device's automatic weighing configuration is tried first. The
                            // plain weighing configuration is fetched only when it returns null.
                            var dac = daProxy.Call(x => x.GetDeviceAutomaticWeighingConfigurationByDevice((int)device.EntityId.Id));
                            if (dac != null)
                            {
                                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing(dac);
                            }

                            else
                            {
                                var dwc = dwcProxy.Call(x => x.GetDeviceWeighingConfigurationByDevice(device.EntityId));

                                if (dwc != null)
                                {
                                    DeviceConfigurationWeighingData = new DeviceConfigurationWeighing(dwc);
                                }
                            }
                              
                            break;
                        }
		        }
		    }
		}

		/// <summary>
		/// Returns serial numbers only, without building Device objects or running the
		/// constructor's lookups.
		/// </summary>
		internal static List<string> GetDeviceList(string modelType)
		{
			var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			return deviceProcess.Call(x => x.GetDevicesByModelTypeName(modelType)).Select(x => x.SerialNumber).ToList();
		}

		/// <summary>
		/// Returns null when no device matches the customer and serial number. Otherwise it returns
		/// a Device with its configuration loaded and the current customer kept.
		/// </summary>
		internal static Device Get(string customerId, string serialNumber)
		{
			var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var device = deviceProcess.Call(x => x.GetDeviceByCustomerAndSerialNumber(customerId, serialNumber));
			return device == null ? null : new Device(device, true, false);
		}

		/// <summary>
		/// A serial number can match several devices, for instance under different customers. Each
		/// match is wrapped with its configuration loaded.
		/// </summary>
		internal static List<Device> GetAll(string serialNumber)
		{
			var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var devices = deviceProcess.Call(x => x.GetDevicesBySerialNumber(serialNumber));
			return devices.Select(x => new Device(x, true, false)).ToList();
		}

		internal static List<Device> GetDevicesByCustomerId(string customerId)
		{
			var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var devices = deviceProcess.Call(x => x.GetDevicesByCustomerLocationNumber(customerId));
			return devices.Select(x => new Device(x, true, false)).ToList();
		}

		/// <summary>
		/// The caller chooses whether configuration data is loaded for each returned device.
		/// </summary>
		internal static List<Device> GetDevicesByCustomerIdAndModelTypes(string customerId, IEnumerable<string> modelTypes, bool loadConfiguration)
		{
			var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var devices = deviceProcess.Call(x => x.GetDevicesByCustomerLocationNumberAndModelTypes(customerId, modelTypes));
			return devices.Select(x => new Device(x, loadConfiguration, false)).ToList();
		}

		/// <summary>
		/// Sets the cell id on an existing weighing configuration and returns true only when that
		/// succeeds. It returns false when the device is missing, its model type is not weighing,
		/// or it has no weighing configuration. The session is closed in the finally block, even
		/// when a call throws.
		/// </summary>
		internal static bool UpdateCellId(string customerId, string serialNumber, string cellId)
		{
			bool successful = false;
			var xSessionProxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

			try
			{
				xSessionProxy.Call(x => x.OpenSession());
				var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
				var device = deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumber(customerId, serialNumber));

				// The comparison ignores case, so "Weighing" and "WEIGHING" both qualify. The
				// trailing "== true" turns the nullable result of the null-conditional into false
				// when no device is found.
				if (device?.Model.ModelType.Name.Equals("weighing", StringComparison.OrdinalIgnoreCase) == true)
				{
					var processProxy = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
					var dwc = processProxy.Call(x => x.GetDeviceWeighingConfigurationByDevice(device.EntityId));

					if (dwc != null)
					{
						dwc.CellId = cellId;
						// The changed configuration is written back with the same AddUpdate call
						// and flag that the weighing path of AddUpdate relies on.
						processProxy.Call(x => x.AddUpdateDeviceWeighingConfiguration(dwc, true));
						successful = true;
					}
				}
			}
			finally
			{
				xSessionProxy.Call(x => x.CloseSession());
			}

			return successful;
		}

		/// <summary>
		/// Upserts the device inside one transaction: it updates the device found by CustomerId and
		/// SerialNumber, or else a freshly initialized one. Model and customer are looked up by
		/// name/manufacturer and by location number rather than copied. Any exception rolls the
		/// transaction back and is rethrown, so a failed weighing-configuration save also undoes
		/// the device save.
		/// </summary>
		public void AddUpdate()
		{
			var transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();

			try
			{
				transactionProxy.Call(x => x.BeginTransaction());
				var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
				var modelProxy = Proxy.Current.Factory.CreateProxy<IModelProcess>();
				var device = deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumber(CustomerId, SerialNumber));
				if (device == null)
				{
					device = deviceProxy.Call(x => x.InitializeDevice());
				}

				device.SerialNumber = SerialNumber;
				device.Model = modelProxy.Call(x => x.GetModelByNameAndManufacturer(ModelName, Manufacturer));

				device.AlternateModelName = AlternateModelName;
				device.AssetNumber = AssetNumber;
				device.LocationNotes = Location;
				device.AlternateAssetID = AlternateAssetId;
				device.Building = Building;
				device.Room = Room;
				device.Floor = Floor;
				
				var customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
				device.Customer = customerProxy.Call(x => x.GetCustomerByLocationNumber(CustomerId));

				// The entity returned by the save replaces the local one, so the weighing
				// configuration below is attached to the saved device.
				device = deviceProxy.Call(x => x.AddUpdateDevice(device, true));

				if (DeviceConfigurationWeighingData != null)
				{
					DeviceConfigurationWeighingData.AddUpdate(CustomerId, SerialNumber, device);
				}

				transactionProxy.Call(x => x.Commit());
			}
			catch
			{
				transactionProxy.Call(x => x.Rollback());
				throw;
			}
		}

		/// <summary>
		/// Each changed device is built with its configuration loaded, all inside one extended
		/// session that is closed even on failure.
		/// </summary>
		public static List<Device> GetChangedDevices()
		{
			List<Device> devices;
			var xSessionProxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

			try
			{
				xSessionProxy.Call(x => x.OpenSession());
				var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

			    devices = deviceProxy.Call(x => x.GetChangedDevices()).Select(x => new Device(x, true, false)).ToList();
            }
			finally
			{
				xSessionProxy.Call(x => x.CloseSession());
			}

			return devices;
		}

		public static List<Device> GetAllDevices()
		{
			List<Device> devices;
			var xSessionProxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

			try
			{
				xSessionProxy.Call(x => x.OpenSession());
				var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
				// Configuration is not loaded here, but the constructor still makes its
				// state/province, country and instrument lookup calls for every device.
				devices = deviceProxy.Call(x => x.GetAllDevices(150000)).Select(x => new Device(x, false, false)).ToList();
			}
			finally
			{
				xSessionProxy.Call(x => x.CloseSession());
			}

			return devices;
		}

		/// <summary>
		/// Maps DBNull.Value to null so the casts in GetFastAllDevices work. Casting DBNull
		/// directly to string or DateTime? would throw InvalidCastException, whereas a null
		/// reference casts cleanly.
		/// </summary>
		private static object GetNullDataObject(object data)
		{
			return (data == DBNull.Value) ? null : data;
		}

		public static List<Device> GetFastAllDevices()
		{
			var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var devices = deviceProxy.Call(x => x.GetFastDeviceList(null));

			// Each row becomes a Device through an object initializer, with no proxy lookups,
			// localization or IsWeighing. DeviceId is unboxed as int, which requires the column to
			// hold Int32 values, and is then widened to the long Id. A non-null Configuration
			// column yields a ModelConfigurationWeighingData built from that column and ModelName.
			return devices.Rows.Cast<DataRow>().Select(dr => new Device
			{
				Id = (int)dr["DeviceId"],
				CustomerId = (string)GetNullDataObject(dr["CustomerID"]),
				SerialNumber = (string)GetNullDataObject(dr["SerialNumber"]),
				AssetNumber = (string)GetNullDataObject(dr["AssetNumber"]),
				Location = (string)GetNullDataObject(dr["Location"]),
				ModelType = (string)GetNullDataObject(dr["ModelType"]),
				Manufacturer = (string)GetNullDataObject(dr["ManufacturerName"]),
				ModelName = (string)GetNullDataObject(dr["ModelName"]),
				Building = (string)GetNullDataObject(dr["Building"]),
				Floor = (string)GetNullDataObject(dr["Floor"]),
				Room = (string)GetNullDataObject(dr["Room"]),
				CustomerName = (string)GetNullDataObject(dr["CustomerName"]),
				DepartmentName = (string)GetNullDataObject(dr["DepartmentName"]),
				ModelConfigurationWeighingData = dr["Configuration"] == DBNull.Value ? null : new ModelConfigurationWeighingKeyFields {Configuration = (string) dr["Configuration"], ModelName = (string)dr["ModelName"]},
				SystemName = (string)GetNullDataObject(dr["SystemName"]),
				InstallDate = (DateTime?)GetNullDataObject(dr["InstallDate"]),
				ChangesExist = GetNullDataObject(dr["ProposedCustomerID"]) != null ||
							GetNullDataObject(dr["ProposedSerialNumber"]) != null
			}).ToList();
		}

		/// <summary>
		/// Fetches the device by customer and serial number, then passes the fetched entity to the
		/// service's changed-flag update.
		/// </summary>
		public static void UpdateChangedFlag(string customerId, string serialNumber)
		{
			var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var device = deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumber(customerId, serialNumber));
			deviceProxy.Call(x => x.UpdateDeviceChangedFlag(device));
		}
	}
}
