/*
 * Flattens a device into strings for list display, built either from a DataRow of a query result
 * or from an IDevice entity. Each proposed value sits beside the current one. ChangesExist marks
 * rows with a pending proposal, and the Displayed properties pick the proposed value when it has
 * text. Equality and hashing use only the serial number and customer location number, so rows from
 * either source can be matched against each other.
 */
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Data;

namespace BELDAVIK.Devices.Legacy.Dto
{
    public class LightDevice : ILightDevice
    {
        public LightDevice(DataRow dr)
        {
            // DeviceID and ServerID are read only when the table has those columns; every other
            // column is indexed directly, so the row must contain it.
            if (dr.Table.Columns.Contains("DeviceID")) DeviceId = (int) GetNullDataObject(dr["DeviceID"]);
            // DBNull turns into an empty string through ToString, so a missing server id becomes
            // 0. Any other value must be a boxed int.
            if (dr.Table.Columns.Contains("ServerID")) ServerId = String.IsNullOrEmpty(dr["ServerID"].ToString()) ? 0 : (int)dr["ServerID"];
            CustomerLocationNumber = (string)GetNullDataObject(dr["CustomerID"]);
            CustomerName = (string)GetNullDataObject(dr["CustomerName"]);
            SerialNumber = (string)GetNullDataObject(dr["SerialNumber"]);
            AssetNumber = (string) GetNullDataObject(dr["AssetNumber"]);
            ReferenceProductDescription = (string) GetNullDataObject(dr["ReferenceProductDescription"]);
            Building = (string) GetNullDataObject(dr["Building"]);
            Room = (string) GetNullDataObject(dr["Room"]);
            Floor = (string) GetNullDataObject(dr["Floor"]);
            Location = (string) GetNullDataObject(dr["Location"]);
            ModelType = (string) GetNullDataObject(dr["ModelType"]);
            // The translation is looked up after ModelType is set, because it is keyed on that
            // value.
            ModelTypeTranslation = ModelTypeTranslationCollection.Current.GetTranslation(ModelType);
            ModelName = (string) GetNullDataObject(dr["ModelName"]);
            ManufacturerName = (string) GetNullDataObject(dr["ManufacturerName"]);
            AltAssetNumber = (string)GetNullDataObject(dr["AlternateAssetID"]);
            Department = (string)GetNullDataObject(dr["DepartmentName"]);
            System = (string)GetNullDataObject(dr["SystemName"]);
            Configuration = (string) GetNullDataObject(dr["Configuration"]);
            ProposedSerialNumber = (string) GetNullDataObject(dr["ProposedSerialNumber"]);
            // GetNullDataObject maps DBNull to "", so ProposedCustomerId is an empty string rather
            // than null when no proposal exists.
            ProposedCustomerId = GetNullDataObject(dr["ProposedCustomerId"]).ToString();
            // Set to "Yes" when a proposed customer or a proposed serial has text, e.g.
            // ProposedSerialNumber "SN-2" with no customer proposal; otherwise null, not "No".
            ChangesExist = !String.IsNullOrEmpty(ProposedCustomerId) || !String.IsNullOrEmpty(ProposedSerialNumber) ? "Yes" : null;
            ProposedCustomerName = (string) GetNullDataObject(dr["ProposedCustomerName"]);
            ProposedCustomerLocationNumber = (string)GetNullDataObject(dr["ProposedCustomerLocationNumber"]);
        }

        /// <summary>
        /// Model, Model.ModelType and Manufacturer are dereferenced without checks, so they must be
        /// non-null. Configuration, ProposedCustomerName, ProposedCustomerLocationNumber and
        /// ServerId are left at their defaults.
        /// </summary>
        public LightDevice(IDevice d)
        {
            DeviceId = d.EntityId.Id;
            // A device without a customer gets null for both customer fields instead of throwing.
            CustomerLocationNumber = d.Customer != null ? d.Customer.CustomerLocationNumber : null;
            CustomerName = d.Customer != null ? d.Customer.Name : null;
            SerialNumber = d.SerialNumber;
            AssetNumber = d.AssetNumber;
            ReferenceProductDescription = d.ReferenceProductDescription;
            Building = d.Building;
            Room = d.Room;
            Floor = d.Floor;
            Location = d.LocationNotes;
            ModelType = d.Model.ModelType.Name;
            ModelTypeTranslation = ModelTypeTranslationCollection.Current.GetTranslation(ModelType);
            ModelName = d.Model.Name;
            ManufacturerName = d.Manufacturer.Name;
            AltAssetNumber = d.AlternateAssetID;
            Department = d.DepartmentName;
            System = d.SystemName;
            ProposedSerialNumber = d.ProposedSerialNumber;
            // Here ProposedCustomerId holds the proposed customer's location number, not an entity
            // id.
            ProposedCustomerId = d.ProposedCustomer != null ? d.ProposedCustomer.CustomerLocationNumber : null;
            ChangesExist = !String.IsNullOrEmpty(ProposedCustomerId) || !String.IsNullOrEmpty(ProposedSerialNumber) ? "Yes" : null;
        }

        public long DeviceId { get; set; }
        public long ServerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerLocationNumber { get; set; }
        public string ProposedCustomerId { get; set; }
        public string ManufacturerName { get; set; }
        public string SerialNumber { get; set; }
        public string AssetNumber { get; set; }
        public string ReferenceProductDescription { get; set; }
        public string Building { get; set; }
        public string Room { get; set; }
        public string Floor { get; set; }
        public string Location { get; set; }
        public string ModelType { get; set; }
        public string ModelTypeTranslation { get; set; }
        public string ModelName { get; set; }
        public string Configuration { get; set; }
        public string ProposedSerialNumber { get; set; }
        public string ChangesExist { get; set; }
        public string ProposedCustomerName { get; set; }
        public string AltAssetNumber { get; set; }
        public string Department { get; set; }
        public string System { get; set; }
        public string ProposedCustomerLocationNumber { get; set; }
        /// <summary>
        /// Whitespace counts as absent: ProposedSerialNumber "  " shows SerialNumber, while "SN-2"
        /// shows "SN-2". The two properties below follow the same rule.
        /// </summary>
        public string DisplayedSerialNumber { get { return !String.IsNullOrWhiteSpace(ProposedSerialNumber) ? ProposedSerialNumber : SerialNumber; } }
        public string DisplayedCustomerLocationNumber { get { return !String.IsNullOrWhiteSpace(ProposedCustomerLocationNumber) ? ProposedCustomerLocationNumber : CustomerLocationNumber; } }
        public string DisplayedCustomerName { get { return !String.IsNullOrWhiteSpace(ProposedCustomerName) ? ProposedCustomerName : CustomerName; } }

        /// <summary>
        /// Replaces DBNull with an empty string so string casts succeed and ToString works on
        /// missing values.
        /// </summary>
        private static object GetNullDataObject(object data)
        {
            return data != DBNull.Value ? data : "";
        }

        public override bool Equals(object obj)
        {
            var device = obj as LightDevice;
            // Serial number and customer location number are compared ignoring case, so "ab1" and
            // "AB1" at the same location are equal.
            return device != null && SerialNumber.Equals(device.SerialNumber, StringComparison.OrdinalIgnoreCase)
                && CustomerLocationNumber.Equals(device.CustomerLocationNumber, StringComparison.OrdinalIgnoreCase);
        }

        protected bool Equals(LightDevice other)
        {
            // This overload compares both strings with ordinal, case-sensitive equality and
            // accepts nulls through the static string.Equals.
            return string.Equals(CustomerLocationNumber, other.CustomerLocationNumber) && string.Equals(SerialNumber, other.SerialNumber);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two keys with multiply-by-397 and XOR. unchecked lets the product
                // wrap on overflow, and a null key contributes 0.
                return ((CustomerLocationNumber != null ? CustomerLocationNumber.GetHashCode() : 0) * 397)
                       ^ (SerialNumber != null ? SerialNumber.GetHashCode() : 0);
            }
        }
    }
}
