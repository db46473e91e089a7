/*
 * Drives a server-side transaction through a remote transaction service. Every call is tagged with
 * a per-instance Guid that identifies which transaction it belongs to. No session is opened around
 * these calls.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Proxy
using VALTEMEX.Service.Proxy;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// TransactionProcess
    /// </summary>
    internal class TransactionProcess : ITransactionProcess
    {
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// Generated once per instance and never reassigned. BeginTransaction, Commit, Rollback and
        /// Close on the same object therefore all send the same id, while separate instances send
        /// different ids.
        /// </summary>
        private readonly Guid _objectId = Guid.NewGuid();

        public TransactionProcess(IProxyFactory proxyFactory)
        {
            _proxyFactory = proxyFactory;
        }

        public void BeginTransaction()
        {
            _proxyFactory.CreateProxy<ITransactionService>().Call(x => x.BeginTransaction(_objectId));
        }

        public void Commit()
        {
            _proxyFactory.CreateProxy<ITransactionService>().Call(x => x.Commit(_objectId));
        }

        public void Rollback()
        {
            _proxyFactory.CreateProxy<ITransactionService>().Call(x => x.Rollback(_objectId));
        }

        public void Close()
        {
            _proxyFactory.CreateProxy<ITransactionService>().Call(x => x.Close(_objectId));
        }
    }
}
