using VALTEMEX.Data.Core;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Utilities
{
    /// <summary>
    /// Stores server contracts locally, together with their service plans, target dates, sub types
    /// and objects.
    /// </summary>
    public class ContractDataUtil
    {
        /// <summary>
        /// The contracts sequence is enumerated twice, once for removal and once for saving, so it
        /// should be a materialised collection.
        /// </summary>
        public static void SaveContractData(IEnumerable<Contract> contracts)
        {
            var transactionProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var contractProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IContractProcess>();

            // The writes in this block either all commit or, on any exception, are rolled back and
            // the exception is rethrown.
            try
            {
                transactionProxy.Call(x => x.BeginTransaction()); //Begin Transaction

                // Each contract's existing local copy for its assignment is removed before the new
                // data is written, in the same transaction.
                foreach (var contract in contracts)
                {
                    contractProxy.Call(y => y.RemoveContractForAssignment(contract.AssignmentId, contract.ContractId));
                }

                foreach (var contract in contracts)
                {
                    // ReceivedDate is the local time at which the contract was saved, not a value
                    // sent by the server.
                    var contractData = new VALTEMEX.Client.BELDAVIK.Data.Entities.Contract()
                    {
                        AssignmentId = contract.AssignmentId,
                        ReceivedDate = System.DateTime.Now,
                        SAPContractId = contract.ContractId,
                        ServicePlans = new List<IContractServicePlan>()
                    };

                    // Every child entity keeps a reference back to its parent, so the whole tree
                    // is linked before AddUpdateContract saves it.
                    contract.ServicePlans.ForEach(serverServicePlan =>
                    {
                        var tdServicePlan = new VALTEMEX.Client.BELDAVIK.Data.Entities.ContractServicePlan()
                        {
                            Frequency = serverServicePlan.Frequency,
                            LineItemId = serverServicePlan.LineItemId,
                            Contract = contractData,
                            SSTs = new List<IContractServiceSubType>(),
                            Dates = new List<IContractTargetDate>()
                        };

                        serverServicePlan.TargetDates.ForEach(serverDate =>
                        {
                            tdServicePlan.Dates.Add(
                                new VALTEMEX.Client.BELDAVIK.Data.Entities.ContractTargetDate()
                                {
                                    TargetDate = serverDate.Date,
                                    ServicePlan = tdServicePlan
                                }
                            );
                        });

                        serverServicePlan.SSTs.ForEach(serverSST =>
                        {
                            var tdSST = new VALTEMEX.Client.BELDAVIK.Data.Entities.ContractServiceSubType()
                            {
                                Description = serverSST.Description,
                                ServicePlan = tdServicePlan,
                                ItemCategory = serverSST.ItemCategory,
                                SSTCode = serverSST.SSTCode
                            };

                            // The list is created before the loop below, because the loop adds
                            // objects to it.
                            tdSST.IObjects = new List<IContractServiceIObject>();

                            serverSST.IObjects.ForEach(serverIObject =>
                            {
                                var o = new VALTEMEX.Client.BELDAVIK.Data.Entities.ContractServiceIObject()
                                {
                                    SerialNumber = serverIObject.SerialNumber,
                                    InsuranceIndicator = serverIObject.InsuranceIndicator,
                                    iObjectId = serverIObject.IObjectId,
                                    LineItemId = serverIObject.LineItemId,
                                    ServiceSubType = tdSST
                                };

                                tdSST.IObjects.Add(o);
                            });

                            tdServicePlan.SSTs.Add(tdSST);
                        });

                        contractData.ServicePlans.Add(tdServicePlan);
                    });

                    // Saves one contract tree per call, inside the open transaction.
                    contractProxy.Call(g => g.AddUpdateContract(contractData));
                }

                transactionProxy.Call(x => x.Commit()); //Commit
            }
            catch
            {
                // Rethrowing keeps the original stack trace for the caller.
                transactionProxy.Call(x => x.Rollback()); //Rollback
                throw;
            }
        }
    }
}
