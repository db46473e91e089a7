/*
 * Holds device data as plain settable properties with no behaviour of its own. The mappings in
 * DevicesMapping copy it into DeviceDetails. There, the three iObjectNote values go to
 * ServiceNote1–3 and EnvironmentalFactors is left out. DeviceHistoryViewModel reads Customer and
 * SerialNumber from it to look up service events. ModelTypeModel holds a model type's identifier,
 * its name and its localized name.
 */
using System;
using System.Collections.Generic;
using BELDAVIK.Core.MVVM;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace BELDAVIK.Devices.Features.Model
{
    public class DeviceModel
    {
        #region Properties
        /// <summary>
        /// Typed identifier of the device entity this model was built from.
        /// </summary>
        public Identifier<IDevice> EntityId { get; set; }
        /// <summary>
        /// Used together with Customer.CustomerLocationNumber as the key for the device history
        /// query.
        /// </summary>
        public string SerialNumber { get; set; }
        public string ProposedSerialNumber { get; set; }
        public string StickerId { get; set; }
        public string LocationNotes { get; set; }
        public string ReferenceProductDescription { get; set; }
        public string DisplayedSerialNumber { get; set; }
        public IManufacturer Manufacturer { get; set; }
        public string ModelTypeName { get; set; }
        public ICustomer ProposedCustomer { get; set; }
        /// <summary>
        /// Must be set before the model is handed to DeviceHistoryViewModel, which reads its
        /// CustomerLocationNumber without a check.
        /// </summary>
        public ICustomer Customer { get; set; }
        public IModel Model { get; set; }
        public string ModelTypeLocalization { get; set; }
        public string DisplayedCustomerLocationNumber { get; set; }
        public string DisplayedCustomerName { get; set; }
        public string AssetNumber { get; set; }
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Room { get; set; }
        public string AlternateAssetID { set; get; }
        public string DepartmentName { set; get; }
        public string SystemName { get; set; }

        /// <summary>
        /// These three notes are renamed to ServiceNote1, ServiceNote2 and ServiceNote3 when mapped
        /// to DeviceDetails.
        /// </summary>
        public string iObjectNote1 { get; set; }
        public string iObjectNote2 { get; set; }
        public string iObjectNote3 { get; set; }

        /// <summary>
        /// The date properties are nullable, so a missing date is null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? PurchaseDate { get; set; }
        public DateTime? InstallDate { get; set; }
        public DateTime? WarrantyStartDate { get; set; }
        public DateTime? WarrantyEndDate { get; set; }
        public DateTime? OutOfServiceDate { get; set; }
        public DateTime? LastMaintenanceDate { get; set; }
        public string LastMaintenanceTechnician { get; set; }
        public string SapiObjectId { get; set; }
        public string AlternateModelName { get; set; }

        public string SoftwareVersion { get; set; }
        public string CustomerCostCenter { get; set; }
        public string IpAddress { get; set; }
        public bool LegalForTrade { get; set; }
        public DateTime? VerifiedUntilDate { get; set; }
        public string MTReferenceProduct { get; set; }
        #endregion Properties

        public string SystemRegistrationNumber { get; set; }

        /// <summary>
        /// Skipped by the DeviceModel-to-DeviceDetails mapping, so it has to be carried over
        /// separately if needed.
        /// </summary>
        public IList<IEnvironmentalFactor> EnvironmentalFactors { set; get; }

        public string ConfigurationNotes { get; set; }
    }
    #region Mapping 
    #region ModelType
    /// <summary>
    /// The identifier is typed to IModelType and kept apart from the two name strings.
    /// </summary>
    public class ModelTypeModel
    {
        public Identifier<IModelType> EntityId { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        
    }

    

}
#endregion ModelType
#endregion Mapping
