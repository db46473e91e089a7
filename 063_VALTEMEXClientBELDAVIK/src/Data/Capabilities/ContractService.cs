using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Data.Core;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using IContract = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContract;
using IContractServiceIObject = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContractServiceIObject;
using IContractTargetDate = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContractTargetDate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	/// <summary>
	/// 	<para>
	/// 		Implements the <see cref="IContractService"/> interface, which enables access to
	/// 		features provided by the
	/// 		<see cref="Entities.Contract"/>
	/// 		class.
	/// 	</para>
	/// 	<para>
	/// 		This class generates persisting entities.
	/// 	</para>
	/// </summary>
	internal class ContractService : IContractService
	{
		// database access component
		private readonly IDataAccessComponent _dac;

		/// <summary>
		/// 	Constructs the object.
		/// </summary>
		/// <param name="dac">
		///		database access component
		///	</param>
		public ContractService(IDataAccessComponent dac)
		{
			// Each method opens and disposes its own data access object from this component.
			_dac = dac;
		}

		#region Methods

		/// <summary>
		/// Returns all contracts
		/// </summary>
		/// <returns></returns>
		public IList<IContract> GetAllContractDetails()
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Perform filtration of resulting collection
				var contracts =
						(from m in da.Query<Entities.Contract>()
						 select m).ToList();

				// The contracts are copied into a list of the interface type, because a list of
				// the concrete entity type cannot be returned as a list of the interface.
				IList<IContract> ret = new List<IContract>();

				foreach (var contract in contracts)
				{
					ret.Add(contract);
				}

				return ret;
			}
		}

		/// <summary>
		/// Saves the given contract and writes the returned id back onto it, so the caller's object
		/// carries the id afterwards.
		/// </summary>
		public IContract AddUpdateContractDetailsDownload(IContract download)
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Persist entity to the database
				download.EntityId.Id = da.Save(download);

				return download;
			}
		}

		/// <summary>
		/// Returns contract details for a particular WCR Number
		/// </summary>
		/// <param name="assignmentNumber"></param>
		/// <returns></returns>
		public IList<IContract> GetContractDetailsForAssignment(string assignmentNumber)
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Perform filtration of resulting collection
				var contracts =
						(from m in da.Query<Entities.Contract>()
						 where m.AssignmentId == assignmentNumber
						 select m).ToList();

				// The list is copied to the interface type while the data access object is still
				// open, and an empty list is returned when nothing matches.
				IList<IContract> ret = new List<IContract>();

				foreach (var contract in contracts)
				{
					ret.Add(contract);
				}

				return ret;
			}
		}

		/// <summary>
		/// Returns contract details for a particular WCR Number and nominated serial number
		/// </summary>
		/// <param name="assignmentNumber"></param>
		/// <param name="serialNumber"></param>
		/// <returns></returns>
		public IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber, string serialNumber)
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Perform filtration of resulting collection
				return (from m in da.Query<Entities.ContractServiceIObject>()
						where m.SerialNumber == serialNumber && m.ServiceSubType.ServicePlan.Contract.AssignmentId == assignmentNumber
						select m).ToList<IContractServiceIObject>();
			}
		}

		/// <summary>
		/// Deletes the first contract that matches both the assignment number and the contract id.
		/// If nothing matches, nothing happens.
		/// </summary>
		public void RemoveContractForAssignment(string assignmentNumber, string sapContractId)
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Perform filtration of resulting collection
				var contracts =
						(from m in da.Query<Entities.Contract>()
						 where m.AssignmentId == assignmentNumber && m.SAPContractId == sapContractId
						 select m).ToList();

				// Every match is loaded, but only the first one is deleted, so any duplicates stay
				// in place.
				var contract = (from m in contracts
								select m).FirstOrDefault();

				if (contract != null)
				{
					da?.Delete<IContract>(contract);
				}
			}
		}

		/// <summary>
		/// Saves the target date and returns the id it was given. The id is also written back onto
		/// the object that was passed in.
		/// </summary>
		public long AddUpdateContractDetailTargetDate(IContractTargetDate download)
		{
			// Create data access object
			using (var da = _dac.Open())
			{
				// Persist entity to the database
				download.EntityId.Id = da.Save(download);

				return download.EntityId.Id;
			}
		}

		#endregion
	}
}
