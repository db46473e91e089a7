/*
 * Moves service document queue entries between the queue process and clients. The mapping
 * constructor reads an entity into the contract, taking device details from the primary device
 * when one is attached. Get returns every queue entry mapped this way, newest first, and Delete
 * removes one by id. Insert works in the other direction inside a transaction: it creates a new
 * queue entry, resolves the tool, document type and device from the contract's values, sets status
 * flags and saves. On any exception it rolls back and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ServiceDataFile
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public ServiceTools ServiceTool { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public string Manufacturer { get; set; }
        [DataMember]
        public string ModelName { get; set; }
        [DataMember]
        public string CustomerID { get; set; }
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public ServiceDocumentType ServiceDocType { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }

        public ServiceDataFile() { }

        /// <summary>
        /// A null entity leaves every member at its default, so Get turns a null row into an empty
        /// contract dated DateTime.MinValue.
        /// </summary>
        internal ServiceDataFile(IServiceDocumentQueue file)
        {
            if (file == null) return;

            this.ID = (int)file.EntityId.Id;
            // The tool entity's name becomes a ServiceTools value, and Insert goes the other way
            // through that value's description.
            this.ServiceTool = file.ServiceTool.Name.GetValueFromNameOrDescription<ServiceTools>();

            // Without a primary device only the queue's own serial number is known, so
            // Manufacturer, ModelName and CustomerID stay null.
            if (file.PrimaryDevice == null)
            {
                this.SerialNumber = file.SerialNumber;
            }
            else
            {
                this.SerialNumber = file.PrimaryDevice.SerialNumber;
                this.Manufacturer = file.PrimaryDevice.Model.Manufacturer.Name;
                this.ModelName = file.PrimaryDevice.Model.Name;
                this.CustomerID = file.PrimaryDevice.Customer.CustomerLocationNumber;
            }
            
            this.FilePath = file.FilePath;
            this.ServiceDocType = new ServiceDocumentType(file.ServiceDocumentType);
            this.DateCreated = file.DateCreated;
        }

        /// <summary>
        /// Returns true on success and never false. Any failure, including one in BeginTransaction
        /// itself, triggers Rollback and the exception is rethrown.
        /// </summary>
        internal bool Insert()
        {
            var transaction = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            try
            {
                transaction.Call(x => x.BeginTransaction());
                var serviceDocumentQueueProcess = Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
                var file = serviceDocumentQueueProcess.Call(x => x.InitializeServiceDocumentQueue());

                var serviceToolHelper = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();
                file.ServiceTool = serviceToolHelper.Call(x => x.GetServiceToolByName(this.ServiceTool.GetDescription()));
                var deviceProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

                var serviceDocumentTypeHelper = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
                // ServiceDocType is passed where a system name is expected and converts through
                // the implicit string operator of ServiceDocumentType. The lookup therefore uses
                // its SystemName.
                var serviceDocumentType = serviceDocumentTypeHelper.Call(x => x.GetServiceDocumentTypeBySystemName(this.ServiceDocType));

                // A customer id ties the device to that customer. Without one, the serial number
                // alone must match exactly one device; for example, two devices sharing a serial
                // leave PrimaryDevice as InitializeServiceDocumentQueue returned it.
                if (!string.IsNullOrEmpty(CustomerID))
                {
                    file.PrimaryDevice = deviceProcess.Call(x => x.GetDeviceByCustomerAndSerialNumber(CustomerID, SerialNumber));
                }
                else
                {
                    var devices = deviceProcess.Call(x => x.GetDevicesBySerialNumber(SerialNumber));
                    if (devices != null && devices.Count == 1)
                    {
                        file.PrimaryDevice = devices.First();
                    }
                }

                file.SerialNumber = SerialNumber;
                file.FilePath = FilePath;
                file.ServiceDocumentType = serviceDocumentType;
                file.DateCreated = DateCreated;

                // LastUpdated takes the server's local time, while DateCreated keeps the caller's
                // value. Every new entry starts Initialized with all three flags false.
                file.LastUpdated = DateTime.Now;
                file.Status = ServiceDocumentStatus.Initialized;
                file.IsCanceled = false;
                file.IsPrinted = false;
                file.IsTransferred = false;

                file.CustomerName = file.PrimaryDevice.Customer.Name;
                file.CustomerLocationNumber = file.PrimaryDevice.Customer.CustomerLocationNumber;
                file.DeviceSerialNumber = file.PrimaryDevice.SerialNumber;
                file.ModelName = file.PrimaryDevice.Model.Name;

                serviceDocumentQueueProcess.Call(x => x.SaveServiceDocumentQueue(file));
                transaction.Call(x => x.Commit());
            }
            catch
            {
                transaction.Call(x => x.Rollback());
                throw;
            }           
            return true;
        }

        internal static void Delete(int id)
        {
            var helper = Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            helper.Call(x => x.DeleteServiceDocumentQueue(new Identifier<IServiceDocumentQueue>(id)));
        }

        internal static List<ServiceDataFile> Get()
        {
            var helper = Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            var data = helper.Call(x => x.GetAllServiceDocumentQueues());

            // Later creation dates come first, and any null rows, dated DateTime.MinValue, sort
            // last.
            return data.Select(x => new ServiceDataFile(x)).OrderByDescending(x => x.DateCreated).ToList();
        }
    }
}
