/*
 * Converts between service contract models, business-layer entity interfaces and DSMUtilities
 * types through extension methods, and exposes a small message service that reports connection
 * state and raises download and sync events. Enum conversions match members by name and fall back
 * to a fixed member when no name matches. Conversions to entities first obtain a freshly
 * initialized entity from a process proxy and then overwrite its fields from the contract. Most
 * conversions of reference types return null for null input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace DSMApplication.Service.V1
{
    #region Extensions

    public static class Extensions
    {
        #region ToUtility

        /// <summary>
        /// Maps by member name: Enum.GetName gives the name of item in the contract enum and
        /// TryParse looks that name up in the DSMUtilities enum. If the value has no name (GetName
        /// returns null) or the target enum lacks that name, TryParse fails and AXION is returned.
        /// </summary>
        public static DSMUtilities.ServiceTools ToUtility(this ServiceTools item)
        {
            DSMUtilities.ServiceTools result;
            if (!Enum.TryParse(Enum.GetName(typeof (ServiceTools), item), out result))
                return DSMUtilities.ServiceTools.AXION;
            return result;
        }

        public static DSMUtilities.ServiceTools? ToUtility(this ServiceTools? item)
        {
            DSMUtilities.ServiceTools result;
            // Unlike the non-nullable overload, a missing value or an unmatched name yields null
            // rather than a fallback member.
            if (!item.HasValue || !Enum.TryParse(Enum.GetName(typeof(ServiceTools), item), out result))
                return default(DSMUtilities.ServiceTools?);
            return result;
        }

        #endregion

        #region DSM

        /// <summary>
        /// Same name-based mapping in the opposite direction, but an unmatched name falls back to
        /// DSM.
        /// </summary>
        public static ServiceTools ToContract(this DSMUtilities.ServiceTools item)
        {
            ServiceTools result;
            if (!Enum.TryParse(Enum.GetName(typeof (DSMUtilities.ServiceTools), item), out result))
                return ServiceTools.DSM;
            return result;
        }

        /// <summary>
        /// Compares the tool's Name with each member's GetDescription() in declaration order, using
        /// case-sensitive string equality, and returns the first match. With no match the result is
        /// DSM.
        /// </summary>
        public static ServiceTools ToContract(this IServiceTool item)
        {
            foreach (ServiceTools toolsItem in Enum.GetValues(typeof(ServiceTools)).Cast<ServiceTools>())
                if (item.Name == toolsItem.GetDescription())
                    return toolsItem;
            return ServiceTools.DSM;
        }

        #endregion

        #region ServiceProvider

        /// <summary>
        /// The contract carries only the three key fields: id, name and territory.
        /// </summary>
        public static ServiceProviderKeyFields ToContract(this DSMUtilities.Utilities.ServiceProvider item)
        {
            return new ServiceProviderKeyFields
            {
                ServiceProviderId = item.ServiceProviderId,
                ServiceProviderName = item.ServiceProviderName,
                ServiceTerritory = item.ServiceTerritory
            };
        }

        #endregion

        /// <summary>
        /// Returns null for null input, but a non-null item must have a non-null ServiceProviders
        /// collection, or the Select below throws.
        /// </summary>
        public static UserInformation ToContract(this DSMUtilities.UserInformation item)
        {
            if (item == null)
                return null;
         
            return new UserInformation
            {
                ActiveDirectoryName = item.ActiveDirectoryName,
                DefaultServiceProvider = item.DefaultServiceProvider,
                DSMVersion = item.DsmVersion,
                FirstName = item.FirstName,
                IsDistributor = item.IsDistributor,
                LastName = item.LastName,
                LastServerConnection = item.LastServerConnection,
                SapUserID = item.SapUserId,
                SapUserType = item.SapUserType,
                ServiceProviders = item.ServiceProviders.Select(x => x.ToContract()).ToList(),
                SignatureImage = item.SignatureImage,
                TechnicianID = item.TechnicianId
            };
        }

        #region ApplicationSetting

        public static ApplicationSetting ToContract(this IApplicationSetting item)
        {
            if (item == null)
                return null;

            // The contract Id is taken from the entity's EntityId wrapper rather than from a plain
            // property.
            return new ApplicationSetting()
            {
                Id = item.EntityId.Id,
                Application = item.Application,
                IsTechnicianSpecific = item.IsTechnicianSpecific,
                Key1 = item.Key1,
                Key2 = item.Key2,
                ServerId = item.ServerId,
                Value = item.Value
            };
        }

        public static IApplicationSetting ToEntity(this ApplicationSetting item)
        {
            if (item == null)
                return null;

            // The entity is created by the process proxy's initializer, not with new. Every field
            // copied below then overwrites the initialized value, including the id, so the result
            // carries the contract's id.
            var result = DSMUtilities.Proxy.Current.Factory.CreateProxy<IApplicationSettingProcess>().Call(x => x.InitializeApplicationSetting());

            result.EntityId.Id = item.Id;
            result.Application = item.Application;
            result.IsTechnicianSpecific = item.IsTechnicianSpecific;
            result.Key1 = item.Key1;
            result.Key2 = item.Key2;
            result.ServerId = item.ServerId;
            result.Value = item.Value;

            return result;
        }

        #endregion

        public static Specification ToContract(this ISpecification item)
        {
            if (item == null)
                return null;

            // Data is the entity's XML document reduced to its InnerXml string. Device must be
            // non-null, because its id is read for DeviceId.
            return new Specification()
            {
                Id = item.EntityId.Id,
                ServerId = item.ServerId,
                DeviceId = item.Device.EntityId.Id,
                Certificate = item.Certificate,
                Data = item.Data.InnerXml,
                IsDeleted = item.IsDeleted,
                Source = item.Source
            };
        }

        //ExtendedContract
        public static SpecificationExtended ToExtendedContract(this ISpecification item)
        {
            if (item == null)
                return null;

            // Same fields as ToContract, plus a full Device object built from the entity's device.
            return new SpecificationExtended()
            {
                Id = item.EntityId.Id,
                ServerId = item.ServerId,
                DeviceId = item.Device.EntityId.Id,
                Certificate = item.Certificate,
                Data = item.Data.InnerXml,
                IsDeleted = item.IsDeleted,
                Source = item.Source,
                Device = new Device(item.Device, true, true)
            };
        }

        public static ISpecification ToEntity(this Specification item)
        {
            if (item == null)
                return null;

            // Two proxies are needed: one creates the specification entity, the other resolves the
            // device from the contract's DeviceId.
            var processSpec = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISpecificationProcess>();
            var processDev = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            var result = processSpec.Call(x => x.InitializeSpecification());
            
            result.EntityId.Id = item.Id;
            result.ServerId = item.ServerId;
            // The device is fetched by id through a separate process call on each conversion. The
            // contract's DeviceId is wrapped in an Identifier<IDevice> for the lookup.
            result.Device = processDev.Call(x => x.GetDevice(new Identifier<IDevice>(item.DeviceId)));
            result.Certificate = item.Certificate;

            // A new XmlDocument is created before parsing. LoadXml throws an XmlException if the
            // Data string is empty or is not well-formed XML.
            result.Data = new System.Xml.XmlDocument();
            result.Data.LoadXml(item.Data);

            result.IsDeleted = item.IsDeleted;
            result.Source = item.Source;

            return result;
        }

        #region CertificateSpecData

        public static CertificateSpecData ToContract(this ICertificateSpecData item)
        {
            if (item == null)
                return null;

            return new CertificateSpecData()
            {
                Data = item.Data.InnerXml,
                Id = item.EntityId.Id,
                Certificate = item.Certificate
            };
        }

        public static ICertificateSpecData ToEntity(this CertificateSpecData item)
        {
            if (item == null)
                return null;

            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificateSpecDataProcess>();

            // The entity comes from the process initializer, and only id, certificate and data are
            // then overwritten.
            var result = process.Call(x => x.InitializeCertificationSpecData());


            result.EntityId.Id = item.Id;
            result.Certificate = item.Certificate;
            // As in the Specification conversion, the stored string is parsed back into a new
            // XmlDocument, so malformed XML throws here.
            result.Data = new System.Xml.XmlDocument();
            result.Data.LoadXml(item.Data);
            return result;
        }

        #endregion

        #region BestMeasurementCapability

        public static BestMeasurementCapability ToContract(this IBestMeasurementCapability item)
        {
            if (item == null)
                return null;

            // WeightClass is flattened into an EquipmentClass holding only its id and name, so the
            // entity must have a non-null WeightClass.
            return new BestMeasurementCapability
            {
                Id = item.EntityId.Id,
                Coefficient = item.Coefficient,
                Maximum = item.Maximum,
                ServiceProvider = item.ServiceProvider,
                WeightClass = new EquipmentClass()
                {
                    Id = item.WeightClass.EntityId.Id,
                    Name = item.WeightClass.Name
                }
            };
        }

        #endregion

        #region DeleteData

        public static DeleteData ToContract(this DSMUtilities.Utilities.DeleteData item)
        {
            if (item == null)
                return null;

            // Each key pair is copied into a new contract KeyValuePair, so the returned list does
            // not share elements with the source.
            return new DeleteData
            {
                Type = item.Type,
                Keyes = item.Keyes.Select(x => new KeyValuePair {Name = x.Name, Value = x.Value}).ToList()
            };
        }

        public static DSMUtilities.Utilities.DeleteData ToUtility(this DeleteData item)
        {
            if (item == null)
                return null;

            // This is the reverse of the DeleteData ToContract above. A non-null item must have a
            // non-null Keyes collection.
            return new DSMUtilities.Utilities.DeleteData
            {
                Type = item.Type,
                Keyes = item.Keyes.Select(x => new DSMUtilities.Utilities.KeyValuePair {Name = x.Name, Value = x.Value}).ToList()
            };
        }


        #endregion

        #region ServiceDocumentData

        public static ServiceDocumentData ToContract(this IServiceDocumentData item)
        {
            if (item == null)
                return null;

            // All field mapping is left to the ServiceDocumentData constructor that takes the
            // entity.
            return new ServiceDocumentData(item);
        }

        public static ServiceDocumentType ToContract(this IServiceDocumentType item)
        {
            if (item == null)
                return null;
            return new ServiceDocumentType(item);
        }

        #endregion

        #region ServiceDocumentQueue

        public static ServiceDocumentQueue ToContract(this IServiceDocumentQueue item)
        {
            if (item == null)
                return null;
            // The nested document type and tool are converted with their own ToContract overloads.
            // DeviceId comes from PrimaryDevice, which must be non-null. Status is carried as its
            // string form.
            return new ServiceDocumentQueue
            {
                DataFilePath = item.DataFilePath,
                DateCreated = item.DateCreated,
                DeviceId = item.PrimaryDevice.EntityId.Id,
                DocumentId = item.DocumentId,
                FilePath = item.FilePath,
                IsCanceled = item.IsCanceled,
                IsPrinted = item.IsPrinted,
                IsTransferred = item.IsTransferred,
                LastUpdated = item.LastUpdated,
                PdfPath = item.PdfPath,
                SerialNumber = item.SerialNumber,
                ServiceDocumentType = item.ServiceDocumentType.ToContract(),
                ServiceTool = item.ServiceTool.ToContract(),
                Status = item.Status.ToString(),
                Id = item.EntityId.Id
            };
        }

        #endregion
    }

    #endregion

    #region MessageService

    /// <summary>
    /// Each operation reads or forwards to shared static state (the ServiceAccess flag or the
    /// current EventManager) and returns without waiting for any download or transfer.
    /// </summary>
    public class MessageService : Contract.IMessageService
    {
        public bool GetConnectionStatus()
        {
            // Reports connected as the inverse of the ConnectionLost flag.
            return !Utilities.ServiceAccess.ConnectionLost;
        }

        public void DownloadSpecificFile(FileData fileData)
        {
            // Only raises a download event carrying the tool, local directory and server path; the
            // download itself is done by whatever handles the event.
            BELDAVIK.Core.EventManager.Current.RaiseDownloadFile(fileData.ServiceTool, fileData.LocalDirectory, fileData.ServerPath);
        }

        public void StartTransfers()
        {
            // Raises the start-sync event on the current EventManager and returns at once.
            BELDAVIK.Core.EventManager.Current.RaiseStartSync();
        }
    }

    #endregion
}
