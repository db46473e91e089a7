/*
 * Exposes contract details for assignments through the remote contract service. Unlike the other
 * processes, it returns the service's data-contract entities directly, with no translation step.
 * Each method opens a session, makes one proxy call and closes the session in a finally block, so
 * a failing call still closes it.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Linq;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ContractProcess : IContractProcess
    {
        private readonly IProxyFactory              _proxyFactory;
        private readonly IExtendedSessionProcess    _sessionProcess;

        public ContractProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IContract> GetContractsForAssignment(string assignmentId)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList copies the service results into a list before the finally block closes
                // the session.
                return _proxyFactory.CreateProxy<IContractService>()
                    .Call(x => x.GetContractDetailsForAssignment(assignmentId)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Filters by both the assignment number and the serial number, and returns
                // IContractServiceIObject entries rather than IContract entries.
                return _proxyFactory.CreateProxy<IContractService>()
                    .Call(x => x.GetContractDetailsForAssignmentAndSerialNumber(assignmentNumber, serialNumber)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void RemoveContractForAssignment(string assignmentNumber, string sapContractId)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Passes the assignment number and the sapContractId to the service's removal
                // operation. Nothing is returned.
                _proxyFactory.CreateProxy<IContractService>()
                    .Call(x => { x.RemoveContractForAssignment(assignmentNumber, sapContractId); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateContract(IContract contract)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Only the Id of the entity returned by the download add/update call is handed
                // back to the caller.
                return _proxyFactory.CreateProxy<IContractService>()
                                                .Call(x => x.AddUpdateContractDetailsDownload(contract)).Id;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IContract> GetAllContractDetails()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Fetches every contract detail in one call, without filtering, and copies it into
                // a list before the session closes.
                return _proxyFactory.CreateProxy<IContractService>()
                    .Call(x => x.GetAllContractDetails()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


    }
}
