/*
 * Turns a device data contract into the DeviceContract used by the device process service and
 * saves it inside a server transaction. SaveDeviceWithoutProposedCustomerChangeDataUpdate gets
 * transaction and device proxies from DSMUtilities.Proxy.Current.Factory, calls BeginTransaction,
 * converts the device with ToDeviceContract, sends it through AddUpdateDeviceDownload and commits.
 * Any exception on that path, including one thrown by the conversion, triggers a Rollback call and
 * is then rethrown to the caller.
 */
using DSMServiceDocuments.Services;
using DSMSync.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using DSMSync.Entities;
using DSMUtilities;
using NHibernate;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Entities
{
    public static class DeviceExtensions
    {

        /// <summary>
        /// Steps run in a fixed order: begin, convert, save, commit. Because conversion happens
        /// after BeginTransaction, a null ServerId, Customer or Model throws inside the try and
        /// still reaches Rollback.
        /// </summary>
        public static void SaveDeviceWithoutProposedCustomerChangeDataUpdate(this VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Device device)
        {
            // Both proxies are created before the try, so a failure here propagates without any
            // Rollback call.
            IProxy<ITransactionProcess> transactionProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IDeviceProcess> deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            try
            {
                //Begin the transaction.
                transactionProxy.Call(x => x.BeginTransaction());

                //Create the client device download object and save it.
                var clientDeviceDownload = device.ToDeviceContract();
                var deviceServerId = deviceProxy.Call(x => x.AddUpdateDeviceDownload(clientDeviceDownload));
                
                //Commit.
                transactionProxy.Call(x => x.Commit());
            }
            catch
            {
                //Abort transaction.
                transactionProxy.Call(x => x.Rollback());
                // A bare throw rethrows the original exception with its stack trace once Rollback
                // returns; if Rollback itself throws, that exception replaces the original.
                throw;
            }
        }

        /// <summary>
        /// Builds a new DeviceContract by copying fields one to one. ServerId, Customer.ServerId
        /// and Model.ServerId are read with .Value, so a missing value throws
        /// InvalidOperationException and a null Customer or Model throws NullReferenceException.
        /// </summary>
        public static DeviceContract ToDeviceContract(this VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Device device)
        {
            var de = new DeviceContract();
            de.ServerId = device.ServerId.Value;
            de.CustomerServerId = device.Customer.ServerId.Value;
            de.AlternateModelName = device.AlternateModelName;
            de.ModelServerId = device.Model.ServerId.Value;
            de.SerialNumber = device.SerialNumber;
            // Source and target names differ here: Location fills LocationNotes.
            de.LocationNotes = device.Location;
            de.AssetNumber = device.AssetNumber;
            de.MTReferenceProduct = device.MTReferenceProduct;
            de.Building = device.Building;
            de.Floor = device.Floor;
            de.Room = device.Room;
            de.SystemName = device.SystemName;
            de.SoftwareVersion = device.SoftwareVersion;
            de.SystemRegistrationNumber = device.SystemRegistrationNumber;
            de.LegalForTrade = device.LegalForTrade;
            de.PurchaseDate = device.PurchaseDate;
            de.InstallDate = device.InstallDate;
            de.WarrantyStartDate = device.WarrantyStartDate;
            de.WarrantyEndDate = device.WarrantyEndDate;
            de.OutOfServiceDate = device.OutOfServiceDate;
            de.LastMaintenanceDate = device.LastMaintenanceDate;
            de.LastMaintenanceTechnician = device.LastMaintenanceTechnician;
            de.iBaseNote1 = device.iBaseNote1;
            de.iBaseNote2 = device.iBaseNote2;
            de.iBaseNote3 = device.iBaseNote3;
            de.TerminalSerialNumber = device.TerminalSerialNumber;
            de.TerminalType = device.TerminalType;
            de.PrinterSerialNumber = device.PrinterSerialNumber;
            de.ProductId = device.ProductId;
            de.TechnicianMemoField = device.TechnicianMemoField;
            de.InternalIdentificationNumber = device.InternalIdentificationNumber;
            de.StarESoftwareVersion = device.StarESoftwareVersion;
            de.ModuleId = device.ModuleId;
            de.Hardlock = device.Hardlock;
            de.InternalInspectionNumber = device.InternalInspectionNumber;
            de.PlatformVersion = device.PlatformVersion;
            de.Branding = device.Branding;
            de.ModuleSerialNumber = device.ModuleSerialNumber;
            de.PsuSerialNumber = device.PsuSerialNumber;
            de.Frequency = device.Frequency;
            de.Stagger = device.Stagger;
            de.RejectType = device.RejectType;
            de.DepartmentName = device.DepartmentName;
            de.CustomerCostCenter = device.CustomerCostCenter;
            de.IpAddress = device.IpAddress;
            de.StickerId = device.StickerId;
            // Null-conditional: a device without a proposed customer yields a null
            // ProposedCustomerServerId instead of throwing.
            de.ProposedCustomerServerId = device.ProposedCustomer?.ServerId;
            de.ProposedSerialNumber = device.ProposedSerialNumber;
            de.SapiObjectId = device.SapiObjectId;
            de.ConfigurationNotes = device.ConfigurationNotes;
            de.ManufacturerName = device.ManufacturerName;
            de.ReferenceProductDescription = device.ReferenceProductDescription;
            // ServiceHierarchySapId maps to ServiceHierarchySapID; only the capitalisation
            // differs.
            de.ServiceHierarchySapID = device.ServiceHierarchySapId;
            de.AlternateAssetID = device.AlternateAssetID;
            de.iObjectNote1 = device.iObjectNote1;
            de.iObjectNote2 = device.iObjectNote2;
            de.iObjectNote3 = device.iObjectNote3;
            de.IsUnderContract = device.IsUnderContract;
            de.VerifiedUntilDate = device.VerifiedUntilDate;
            // Both sales organisation fields become null together when SalesOrg is null; for
            // example, a device with no SalesOrg sends neither code nor service provider.
            de.SalesOrgCode = device.SalesOrg?.Code;
            de.SalesOrgServiceProvider = device.SalesOrg?.ServiceProviderId;
            return de;
        }
    }
}
