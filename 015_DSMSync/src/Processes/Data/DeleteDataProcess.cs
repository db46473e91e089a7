/*
 * Deletes local records whose server ids are queued in a shared static list, one entity type at a
 * time. DeleteDataProcess lists the device, customer, manufacturer, model and equipment downloads
 * as its dependencies. Start drains the queue in a fixed order: device, model, customer,
 * manufacturer, then equipment. For each entry it calls that type's delete-by-server-id method
 * through a proxy. A database error on one record is logged and the record is dropped from the
 * queue, so the remaining deletions still run.
 */
using BELDAVIK.WPF.Core.Common;

using DSMApplication.Service.Utilities;

using DSMUtilities;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using NHibernate.Exceptions;

using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
	/// <summary>
	/// One queued deletion, pairing the entity type that picks the delete call with the server id
	/// passed to it.
	/// </summary>
	internal class DeleteData
	{
		internal EntityType EntityType;
		internal long ServerId;
	}

	/// <summary>
	/// Has no completion or progress reporting of its own; Start only performs the queued
	/// deletions.
	/// </summary>
	internal class DeleteDataProcess : ProcessBase
	{
		/// <summary>
		/// Static, so every instance and caller share one queue. Start removes each entry of the
		/// five handled types, and entries of any other type stay in the list.
		/// </summary>
		public static IList<DeleteData> DataToBeDeleted = new List<DeleteData>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteDataProcess"/> class.
		/// </summary>
		public DeleteDataProcess() : base(ServiceLifeStyle.Reuse)
		{
		}

		/// <summary>
		/// Gets the Message to be displayed to user in the UI.
		/// </summary>
		public override string MessageKey
		{
			get { return TranslationDictionary.GetText("SYNC_DELETEDATA"); }
		}

		/// <summary>
		/// Gets the type of process that this object handles.
		/// </summary>
		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.DeleteData; }
		}

		/// <summary>
		/// Gets list of process dependencies.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies
		{
			// Builds a new list on each read.
			get { return new List<ProcessTypes> { ProcessTypes.DeviceDownload, ProcessTypes.CustomerDownload, ProcessTypes.ManufacturerDownload, ProcessTypes.ModelDownload, ProcessTypes.EquipmentDownload }; }
		}

		/// <summary>
		/// Performs the actions defined by the process. This is usually the download process.
		/// </summary>
		/// <param name="count"> Number of entities that will be processed or synchronized during current action.</param>
		public override void Start(int count)
		{
			var deviceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
			var customerProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
			var modelProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>();
			var manufacturerProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IManufacturerProcess>();
            var equipmentProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEquipmentProcess>();

			// An empty queue returns at once, and no delete call is made.
			if (DataToBeDeleted.Count == 0) { return; }

			// Each loop re-queries the list after removing an entry, so it ends when no entry of
			// that type is left. For example, with a queue of Model 7, Device 3 and Model 9,
			// device 3 is deleted first, then model 7, then model 9.
			DeleteData currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Device);
			while (currentDeleteData != null)
			{
				try
				{
					// Only GenericADOException is caught here. Any other exception leaves Start
					// before the Remove below, so this device entry stays queued.
					deviceProcess.Call(x => x.DeleteDeviceByServerId(currentDeleteData.ServerId));
				}
				catch (GenericADOException e)
				{
					Logger.Error("Error deleting device during sync", e);
				}

				// The entry is removed after a logged failure as well, so a failing id is not
				// retried in this run.
				DataToBeDeleted.Remove(currentDeleteData);

				currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Device);
			}

			currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Model);
			while (currentDeleteData != null)
			{
				// The model, customer, manufacturer and equipment loops remove the entry before
				// the call, so even an uncaught exception leaves it out of the queue.
				DataToBeDeleted.Remove(currentDeleteData);

				try
				{
					modelProcess.Call(x => x.DeleteModelByServerId(currentDeleteData.ServerId));
				}
				catch (GenericADOException e)
				{
					Logger.Error("Error deleting model during sync", e);
				}

				currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Model);
			}

			currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Customer);
			while (currentDeleteData != null)
			{
				DataToBeDeleted.Remove(currentDeleteData);

				try
				{
					customerProcess.Call(x => x.DeleteCustomerByServerId(currentDeleteData.ServerId));
				}
				catch (GenericADOException e)
				{
					Logger.Error("Error deleting customer during sync", e);
				}

				currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Customer);
			}

			currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Manufacturer);
			while (currentDeleteData != null)
			{
				DataToBeDeleted.Remove(currentDeleteData);

				try
				{
					manufacturerProcess.Call(x => x.DeleteManufacturerByServerId(currentDeleteData.ServerId));
				}
				catch (GenericADOException e)
				{
					Logger.Error("Error deleting manufacturer during sync", e);
				}

				currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Manufacturer);
			}

			currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Equipment);
			while (currentDeleteData != null)
			{
				DataToBeDeleted.Remove(currentDeleteData);

				try
				{
					equipmentProcess.Call(x => x.DeleteEquipmentByServerId(currentDeleteData.ServerId));
				}
				catch (GenericADOException e)
				{
					Logger.Error("Error deleting Equipment during sync", e);
				}

				currentDeleteData = DataToBeDeleted.FirstOrDefault(x => x.EntityType == EntityType.Equipment);
			}
		}
	}
}
