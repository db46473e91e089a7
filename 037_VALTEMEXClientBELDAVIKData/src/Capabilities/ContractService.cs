/*
 * Reads, saves and deletes contract records, plus the service objects linked to them, through one
 * data access component. Every method opens its own context in a using block and finishes all its
 * work there, so no context or entity tracking carries over between calls. The two save methods
 * write the id returned by the save back onto the object the caller passed in. The component given
 * to the constructor is the only state the methods share.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Linq;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Contract service class.
    /// </summary>
    internal class ContractService : IContractService
    {
        #region Fields

        /// <summary>
        /// Each method calls Open on this to get a fresh context, which is disposed when that
        /// method returns.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractService"/> class.
        /// </summary>
        /// <param name="dac">The dac.</param>
        public ContractService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        /// <summary>
        /// Gets all contract details.
        /// </summary>
        public IList<IContract> GetAllContractDetails()
        {
            using (var context = _dac.Open())
            {
                // The query is turned into a list inside the using block, so every row is loaded
                // before the context is disposed.
                return context.Query<Contract>().Select(m => m).ToList<IContract>().ToList();
            }
        }
        /// <summary>
        /// Adds the update Contract download.
        /// </summary>
        /// <param name="download">The download.</param>
        /// <returns></returns>
        public IContract AddUpdateContractDetailsDownload(IContract download)
        {
            using (var context = _dac.Open())
            {
                // The caller's object is updated in place with the id returned by Save, so the
                // same instance that is returned carries the stored id.
                download.EntityId.Id = context.Save(download);
            }

            return download;
        }
        /// <summary>
        /// Gets the contract details for assignment.
        /// </summary>
        /// <param name="assignmentNumber">The assignment number.</param>
        /// <returns></returns>
        public IList<IContract> GetContractDetailsForAssignment(string assignmentNumber)
        {
            using (var context = _dac.Open())
            {
                // Matches on the contract's assignment id. An unknown assignment number gives an
                // empty list, not null.
                return context.Query<Contract>().Where(m => m.AssignmentId == assignmentNumber).ToList<IContract>().ToList();
            }
        }
        public IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber, string serialNumber)
        {
            using (var context = _dac.Open())
            {
                // Both conditions are applied in one query. The assignment is reached through the
                // service's sub type, then its service plan, then its contract, so only service
                // objects under a contract for that assignment and with that exact serial number
                // are returned.
                return context.Query<ContractServiceIObject>().Where(m => m.SerialNumber == serialNumber && m.ServiceSubType.ServicePlan.Contract.AssignmentId == assignmentNumber).ToList<IContractServiceIObject>().ToList();
            }
        }
        /// <summary>
        /// Removes the Contract Detail For Assignment.
        /// </summary>
        /// <param name="assignmentNumber">The assignment number.</param>
        /// <param name="sapContractId">The SAP contract id.</param>
        public void RemoveContractForAssignment(string assignmentNumber, string sapContractId)
        {
            using (var context = _dac.Open())
            {
                // A contract must match both the assignment number and the SAP contract id. If
                // several rows match, only the first one is deleted.
                IContract contract = context.Query<Contract>().Where(m => m.AssignmentId == assignmentNumber && m.SAPContractId == sapContractId).ToList<IContract>().FirstOrDefault();
                // When no contract matches, nothing is deleted and no error is raised.
                if (contract != null)
                {
                    context?.Delete(contract);
                }
            }
        }

        public long AddUpdateContractDetailTargetDate(IContractTargetDate download)
        {
            using (var context = _dac.Open())
            {
                // Same write-back as the contract save: the id from Save is stored on the target
                // date object, and that same id is then returned.
                download.EntityId.Id = context.Save(download);
            }

            return download.EntityId.Id;
        }
    }
}
